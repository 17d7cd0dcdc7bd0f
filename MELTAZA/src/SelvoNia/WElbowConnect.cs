/*
 * Wraps the exports of a native DLL through P/Invoke: opening, sending to, reading from and
 * closing a port, switching to command mode, reading the DSR line, setting an observer window and
 * logging. The constructor probes the DLL by calling its error-string export and records in
 * DLLLoaded whether that call worked. Most wrapper methods call one export and hand its return
 * code to ShowError, which passes nonzero codes and their text to MyEvent subscribers. They then
 * turn negative codes into false.
 */
namespace SelvoNia
{
	using System;
	using System.Text;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;

	public class WElbowConnect
	{
		public WElbowConnect()
		{
			//try to access "MyDllGetErrorString":
			//if there is something failing, then the ElbowConnect.dll must be missing
			try
			{
				// The native export writes into this buffer, and its 2048-character capacity sets
				// how much text it can receive.
				StringBuilder sbErrString = new StringBuilder(2048);
				sbErrString.Insert(0, "");
				
				// Only reaching the next line matters: the return value is ignored, and a missing
				// DLL or entry point throws instead.
				MyDllGetErrorString(0, sbErrString);
				m_bDLLLoaded = true;
			}
			catch (Exception)
			{
				// The exception is swallowed, so the object is still built with DLLLoaded left
				// false.
				MessageBox.Show("Error: couldn't load the " + OB_DLLFILENAME);
			}

		}

		
		public const string OB_DLLFILENAME = "ElbowConnect.dll";

		private bool	m_bDLLLoaded = false;

        /**
         * Delegate and event handling 
         * 
         **/
        public delegate void OnError(long lErrCode, string strErrString);
        /// <summary>
        /// Multicast backing field for MyEvent; it is null while nobody subscribes, which ShowError
        /// checks before invoking it.
        /// </summary>
        OnError errorHandlers;
        public event OnError MyEvent
        {
            add { errorHandlers += value; }
            remove { errorHandlers -= value; }
        }

		[DllImport(OB_DLLFILENAME, EntryPoint="GetErrorString")]
		public static extern long MyDllGetErrorString(int lValue,
			[MarshalAs(UnmanagedType.LPStr)]StringBuilder szBuffer);


		[DllImport(OB_DLLFILENAME, EntryPoint="OBBAlog")]
		public static extern int MyDllOBBAlog(
			[MarshalAs(UnmanagedType.LPStr)]StringBuilder szBuffer,
			bool bFileOverwrite, bool bEndWithNewLine);


		[DllImport(OB_DLLFILENAME, EntryPoint="LogStateGet")]
		public static extern int MyDllLogStateGet(ref bool bLoggingSwitchedON);
		
		[DllImport(OB_DLLFILENAME, EntryPoint="OBBAlogStateGet")]
		public static extern int MyDllOBBAlogStateGet(ref bool bLoggingSwitchedON);

		[DllImport(OB_DLLFILENAME, EntryPoint="OBBAlogStateAllGet")]
		public static extern int MyDllOBBAlogStateAllGet(ref bool bLoggingSwitchedON);

		[DllImport(OB_DLLFILENAME, EntryPoint="SetObserver")]
		public static extern int MyDllSetObserver(IntPtr nHWnd, byte byTabCode);

		[DllImport(OB_DLLFILENAME, EntryPoint="EVRIMEX_PortOpen")]
		public static extern int MyDllEVRIMEX_PortOpen(int nPortNumber, int nBaudrate);

		[DllImport(OB_DLLFILENAME, EntryPoint="EVRIMEX_PortOpened")]
		public static extern int MyDllEVRIMEX_PortOpened(ref int nPortNumber);

		/// <summary>
		/// [In, Out] marshals the array to the native side and copies any changes it makes back
		/// into the managed array.
		/// </summary>
		[DllImport(OB_DLLFILENAME, EntryPoint="EVRIMEX_DataSend")]
		public static extern int MyDllDataSend(
			[In, Out]byte[]byData,
			int nDataLen,
			int nBufferLen);

		/// <summary>
		/// The native side receives the array and its length and returns the number of bytes
		/// fetched through nDataFetchedLen.
		/// </summary>
		[DllImport(OB_DLLFILENAME, EntryPoint="EVRIMEX_FeedbFetch")]
		public static extern int MyDllEVRIMEX_FeedbFetch(
			[In, Out]byte[]byData,
			int nBufferLen,
			ref int nDataFetchedLen);

		[DllImport(OB_DLLFILENAME, EntryPoint="EVRIMEX_ClosePorts")]
		public static extern int MyDllEVRIMEX_ClosePorts();

		[DllImport(OB_DLLFILENAME, EntryPoint="OnWatchConnectionStop")]
		public static extern int MyDllOnWatchConnectionStop();

		[DllImport(OB_DLLFILENAME, EntryPoint="EVRIMEX_Switch2CmdMode")]
		public static extern int MyDllEVRIMEX_Switch2CmdMode();

		[DllImport(OB_DLLFILENAME, EntryPoint="EVRIMEX_DSRgetState")]
		public static extern int MyDllEVRIMEX_DSRgetState(ref bool bDsrIsON);


		#region Properties
		public bool DLLLoaded
		{
			get	{ return m_bDLLLoaded; }
		}
		#endregion

		#region Public Methods
		public string GetErrorString(int lErrCode)
		{
			StringBuilder sbErrString = new StringBuilder(2048);

			sbErrString.Insert(0, "");
			
			MyDllGetErrorString(lErrCode, sbErrString);

			return sbErrString.ToString();
		}

		/// <summary>
		/// Reports the error to the registered error handlers
		/// </summary>
		/// <param name="lErrCode">negative hex error code</param>
		private void ShowError(int lErrCode)
		{
			// Zero is not reported, but positive codes do reach the handlers even though the
			// wrappers treat them as success.
			if (lErrCode == 0) return;
            
            if (errorHandlers != null)
                errorHandlers(lErrCode, GetErrorString(lErrCode));
		}

		public bool SetObserver(IntPtr hWnd)
		{
			// The tab code argument is fixed at 0, so only hWnd comes from the caller.
			int nErrCode = WElbowConnect.MyDllSetObserver(hWnd, 0);
			
			ShowError(nErrCode);

			if (nErrCode < 0)
				return false;
			return true;
		}

		public bool OnWatchConnectionStop()
		{
			int nErrCode = MyDllOnWatchConnectionStop();
			ShowError(nErrCode);

			if (nErrCode < 0)
				return false;
			return true;
		}

		public bool EVRIMEX_PortOpen(int nPortNumber, int nBaudrate)
		{
			int nErrCode = MyDllEVRIMEX_PortOpen(nPortNumber, nBaudrate);
			ShowError(nErrCode);
			if (nErrCode < 0)
				return false;
			return true;
		}

		public bool EVRIMEX_PortOpened(ref int nPortNumber)
		{
			int nErrCode = MyDllEVRIMEX_PortOpened(ref nPortNumber);
			// -1 is read as no port open and returns false silently, while any other negative code
			// is also reported through MyEvent.
			if (nErrCode == -1) return false;				// no port is open
			if (nErrCode < 0)
			{
				ShowError(nErrCode);
				return false;
			}
			return true;
		}

		public bool EVRIMEX_ClosePorts()
		{
			int nErrCode = MyDllEVRIMEX_ClosePorts();
			ShowError(nErrCode);

			if (nErrCode < 0)
			{
				return false;			// no connection
			}
			return true;
		}

		public bool EVRIMEX_DataSend(byte[] bya, int nDataLen, int nBufferLen)
		{
			int nErrCode = MyDllDataSend(bya, nDataLen, nBufferLen);
			ShowError(nErrCode);

			if (nErrCode < 0)
			{
				return false;			// no connection
			}
			return true;
		}

		public bool EVRIMEX_FeedbFetch(byte[] bya, int nBufferLen, ref int nDataFetchedLen)
		{
			int nErrCode = MyDllEVRIMEX_FeedbFetch(bya, nBufferLen, ref nDataFetchedLen);
			// Errors still reach MyEvent, but the method returns false in every case, so the
			// filled buffer and nDataFetchedLen are the only result.
			ShowError(nErrCode);

			return false;		// ignore nErrCode
		}

		public bool EVRIMEX_Switch2CmdMode()
		{
			int nErrCode = MyDllEVRIMEX_Switch2CmdMode();
			ShowError(nErrCode);
			if (nErrCode < 0)
				return false;
			return true;
		}

		public bool EVRIMEX_DSRgetState(ref bool bDsrIsHI)
		{
			int nErrCode = MyDllEVRIMEX_DSRgetState(ref bDsrIsHI);
			ShowError(nErrCode);

			if (nErrCode < 0)
				return false;
			return true;
		}

		#region LOGGING

		public bool EVRIMEX_Log(string strMsg, bool bFileOverwrite, bool bEndWithNewLine)
		{
			// The native log export takes an LPStr buffer, so the message is copied into a
			// StringBuilder with two characters of spare capacity.
			StringBuilder sb = new StringBuilder(strMsg.Length + 2);

			sb.Insert(0, strMsg);
			
			int ErrCode = MyDllOBBAlog(sb, bFileOverwrite, bEndWithNewLine);
			ShowError(ErrCode);

			if (ErrCode < 0)
				return false;
			return true;
		}

		public bool LogStateGet
		{
			get
			{
				bool bLoggingIsON = false;
				int ErrCode = MyDllLogStateGet(ref bLoggingIsON);

				// A failed native call reads as logging off and is not reported through MyEvent,
				// and the two getters below behave the same way.
				if (ErrCode >= 0)
					return bLoggingIsON;

				return false;
			}
		}

		public bool OBBAlogStateGet
		{
			get
			{
				bool bLoggingIsON = false;
				int ErrCode = MyDllOBBAlogStateGet(ref bLoggingIsON);

				if (ErrCode >= 0)
					return bLoggingIsON;

				return false;
			}
		}

		public bool OBBAlogStateAllGet
		{
			get
			{
				bool bLoggingIsON = false;
				int ErrCode = MyDllOBBAlogStateAllGet(ref bLoggingIsON);

				if (ErrCode >= 0)
					return bLoggingIsON;

				return false;
			}
		}
		#endregion

		#endregion

	}
}
