/*
 * Writes timestamped text to a log file of its own, but only when a registry value under the
 * current user equals a fixed 8-byte pattern. Otherwise the writer stays null and every Log call
 * does nothing. The constructor builds the file name from the folder chosen by GetLogFilePath, the
 * creation time and the source argument. It swallows access and I/O errors by leaving the writer
 * null. The constructor, Log and Close all lock the instance, so their writes do not interleave.
 */
namespace MELTAZA.Vienna.MelriRex.Common 
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using Microsoft.Win32;

	/// <summary>
	/// Erzeugen und Beschreiben eines Standard-Logfile (5 MB)
	/// </summary>
	public class LogFile: IDisposable 
	{
		private const string FILE_NAME				= @"MelriRexLog_"; // additional time will be added + ".log";
		private const string VISTA_FILE_LOCATION	= @"C:\ProgramData\MelriRex";
		private const string VISTA_DEFAULT_DRIVE	= @"C:\";
		protected TextWriter	writer;
		protected FileStream	stream;
		protected string		filename;
		private string			regLocation = "Software\\EvvoDorAT\\MelriRex";

		//............................................
		public LogFile(string source) 
		{
			lock (this) 
			{
				try 
				{
					if (IsLoggingActivated)
					{
						DateTime now = DateTime.Now;
						// Example: source "Main" created at 09:05:07 gives
						// "<folder>\MelriRexLog_09_05_07_Main.log"; FileMode.Create truncates any
						// existing file with that name.
						filename= GetLogFilePath () + @"\" + FILE_NAME + string.Format ("{0:d2}_{1:d2}_{2:d2}", now.Hour, now.Minute, now.Second) + "_" + source + ".log";
						stream = new FileStream (filename, FileMode.Create);
						writer = new StreamWriter (stream);
					}
					else
					{
						stream = null;
						writer = null;
					}

				} 
				catch (UnauthorizedAccessException) 
				{
					stream = null;
					writer = null;
				} 
				catch (System.IO.IOException) 
				{
					stream = null;
					writer = null;
				}
			}
		}

		//............................................
		protected LogFile()
		{
		}


		//--------------------------------------------------------------------------------------
		// Activate or deactivate Logging (RegEdit-Entry)
		protected bool IsLoggingActivated
		{
			get
			{
				bool active			= false;
				byte [] control		= {0x00, 0xAA, 0x55, 0x44, 0x11, 0xEE, 0x5A, 0xA5}; // do not change
				// CreateSubKey opens the key or creates it if it is missing, so the key is always
				// there to read; an absent value comes back as null.
				RegistryKey regKey	= Registry.CurrentUser.CreateSubKey (regLocation);
				byte [] var			= (byte[])regKey.GetValue ("LogControl");
				regKey.Close ();

				// Logging is on only if the value has exactly the pattern's length and every byte
				// matches; an absent value, a different length or any differing byte leaves it
				// off.
				if (var != null && var.Length == control.Length)
				{
					bool equal = true;

					for (int i = 0; i < var.Length; i++)
					{
						if (var [i] != control [i])
						{
							equal = false;
							break;
						}
					}

					if (equal)
					{
						active = true;
					}
				}

				return active;
			}
		}


		//............................................
		public void Log (string text, bool crlf, bool live) 
		{
			lock (this) 
			{
				if (writer != null) 
				{
					DateTime now = DateTime.Now;
					// {0:G} formats the date and time in the current culture's general style,
					// followed by the milliseconds padded to three digits, e.g. "...,007:  text".
					string str	 = String.Format ("{0:G},{1}:  {2}", now, now.Millisecond.ToString ("d3"), text);

					if (crlf) 
					{
						writer.WriteLine (str);
					} 
					else 
					{
						// Without a line break, the next entry's timestamp continues on the same
						// line.
						writer.Write (str);

}
				}
			}
		}


		//--------------------------------------------------------------------------------------
		public void Log (string text)
		{
			// The live flag is taken by the full overload but its body does not read it.
			Log (text, true, true);
		}


		//--------------------------------------------------------------------------------------
		public void Log (string text, bool crlf)
		{
			Log (text, crlf, true);
		}


		//............................................
		public void Close() 
		{
			lock (this) 
			{
				if (writer != null) 
				{
					writer.Close();
					// Setting the writer to null makes later Log calls no-ops and makes repeated
					// Close calls harmless.
					writer= null;
				}
			}
		}


		//............................................
		#region IDisposable Members
		public void Dispose() 
		{
			Close();
		}
		#endregion


		//............................................
		protected bool IsOsVistaOrLater ()
		{
			bool IsVistaOrLater = false;

			OperatingSystem os = Environment.OSVersion;

			// Any major version of 6 or above counts as Vista or later.
			if (os.Version.Major >= 6)
			{
				// currently applicable only for Windows Vista and later
				IsVistaOrLater = true;
			}
			else
			{
				IsVistaOrLater = false;
			}

			return IsVistaOrLater;
		}


		//............................................
		protected string GetLogFilePath ()
		{
			string retValue;

			if (IsOsVistaOrLater ())
			{
				// check for C: drive existence
				DirectoryInfo   cDrive = new DirectoryInfo (VISTA_DEFAULT_DRIVE);

				if (cDrive.Exists)
				{
					// offical location for Vista
					DirectoryInfo   dDir = new DirectoryInfo (VISTA_FILE_LOCATION);

					// check for sub-directory "MelriRex" in ProgramData
					if (!dDir.Exists)
					{
						// The folder must exist before the constructor's FileStream can create a
						// file in it.
						dDir.Create ();
					}

					retValue = VISTA_FILE_LOCATION;
				}
				else
				{
					// If C:\ is missing, or on older systems, the log goes next to the executable
					// instead.
					retValue = Application.StartupPath;
				}
			}
			else
			{
				retValue = Application.StartupPath;
			}

			string dummy = Application.UserAppDataPath;

			return retValue;
		}


	}  // class
}  // namespace
