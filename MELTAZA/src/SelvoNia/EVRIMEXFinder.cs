using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace SelvoNia
{

	public class EVRIMEXFinder 
	{
		// ---------------------------------------------------------------------------
		public const int DIGCF_PRESENT	= 0x00000002;
		public const int MAX_DEV_LEN	= 1000;
		public const int SPDRP_FRIENDLYNAME	= 0x0000000C;
		public const int SPDRP_DEVICEDESC	= 0x00000000;


		// ---------------------------------------------------------------------------
		[StructLayout(LayoutKind.Sequential)]
		public class SP_DEVINFO_DATA 
		{
			public int cbSize;
			public Guid ClassGuid;
			public Int32 DevInst;
			public IntPtr Reserved;
		}


		// ---------------------------------------------------------------------------
		[DllImport("setupapi.dll")]
		public static extern bool SetupDiClassGuidsFromNameA(
			string ClassN,
			ref Guid guids,
			UInt32 ClassNameSize,
			ref UInt32 ReqSize
			);


		// ---------------------------------------------------------------------------
		[DllImport("setupapi.dll")]
		public static extern IntPtr SetupDiGetClassDevsA(
			ref Guid ClassGuid,
			UInt32 Enumerator,
			IntPtr hwndParent,
			UInt32 Flags
			);


		// ---------------------------------------------------------------------------
		[DllImport("setupapi.dll")]
		public static extern bool SetupDiEnumDeviceInfo(
			IntPtr DeviceInfoSet,
			UInt32 MemberIndex,
			SP_DEVINFO_DATA DeviceInfoData
			);


		// ---------------------------------------------------------------------------
		[DllImport("setupapi.dll")]
		public static extern bool SetupDiDestroyDeviceInfoList(
			IntPtr DeviceInfoSet
			);


		// ---------------------------------------------------------------------------
		[DllImport("setupapi.dll")]
		public static extern bool SetupDiGetDeviceRegistryPropertyA(
			IntPtr DeviceInfoSet,
			SP_DEVINFO_DATA DeviceInfoData,
			UInt32 Property,
			UInt32 PropertyRegDataType,
			System.Text.StringBuilder  PropertyBuffer,
			UInt32 PropertyBufferSize,
			IntPtr RequiredSize
			);


		// ---------------------------------------------------------------------------
		public static string[] EnumerateDevicesFriendlyName (string ClassName)
		{
			UInt32 guidCount			= 0;
			Guid [] guids				= new Guid[1];
			IntPtr hInfoSet; 
			SP_DEVINFO_DATA DevInfoData = new SP_DEVINFO_DATA ();
			ArrayList retValueArray		= new ArrayList ();
			System.Text.StringBuilder stringBuilder	= new System.Text.StringBuilder ("");

			// detect number of guids needed to investigate
			// there eventually could be several guids describing the same device class
			bool success;
			// First call with buffer size 0 only asks how many GUIDs exist; guidCount is both the
			// size passed in and the count written back.
			success = SetupDiClassGuidsFromNameA (ClassName, ref guids [0], guidCount, ref guidCount);

			// no devices detected - at all 
			if (guidCount == 0)
			{
				// Returns null, not an empty array, when the class name is unknown.
				return null; 
			}

			// get guid(s) - if there are more than one - first stop
			// is already unsuccessfull
			if (!success)
			{
				// second stop - if there more than one guid found
				guids = new Guid [guidCount];
				// Second call with an array sized to the reported count; it is skipped when
				// exactly one GUID fit the first call.
				success = SetupDiClassGuidsFromNameA (ClassName, ref guids [0], guidCount, ref guidCount);
				
				// fatal error - GUIDs do not exist
				if (!success || guidCount == 0)
				{
					return null;
				}
			}

			// enumerate correctly found guid(s)
			// each device with GUID X is somehow related to a device
			for (uint devClassGuidNo = 0; devClassGuidNo < guids.Length; devClassGuidNo ++)
			{
				// DIGCF_PRESENT limits the list to devices currently attached.
				hInfoSet = SetupDiGetClassDevsA (ref guids [devClassGuidNo], 0, IntPtr.Zero, DIGCF_PRESENT);

				// invalid handle ( -1 ): no devices of this guid, go on with the next one
				if (hInfoSet.ToInt64 () == -1)
				{
					continue;
				}

				uint loopCounter = 0;

				// end of enumeration loop is a failed enumeration
				while (true)
				{
					// reset every loop cycle
					DevInfoData.cbSize	= Marshal.SizeOf (DevInfoData);
					DevInfoData.DevInst	= 0;
					DevInfoData.ClassGuid = Guid.Empty;
					DevInfoData.Reserved = IntPtr.Zero;
 
					// Indices run from 0 upward; the first failing index ends the list for this
					// GUID.
					success = SetupDiEnumDeviceInfo (hInfoSet, loopCounter, DevInfoData);

					if (!success )
					{
						// Each info set is destroyed on every exit from the loop, so no handle
						// outlives its GUID.
						SetupDiDestroyDeviceInfoList (hInfoSet);
						break;
					}

					// sets sb.Capacity to MAX_DEV_LEN (int) [= 1000]
					stringBuilder.Capacity = MAX_DEV_LEN;

					if 
					( 
						!SetupDiGetDeviceRegistryPropertyA 
						(
							hInfoSet,
							DevInfoData,
							SPDRP_FRIENDLYNAME,
							0,
							stringBuilder,
							MAX_DEV_LEN,
							IntPtr.Zero
							)
						)
					{
						// Falls back to the device description when no friendly name is set.
						success = SetupDiGetDeviceRegistryPropertyA 
							(
							 hInfoSet,
							 DevInfoData,
							 SPDRP_DEVICEDESC,
							 0,
							 stringBuilder,
							 MAX_DEV_LEN,
							 IntPtr.Zero
							 );

						if (!success)
						{
							// A device with neither property is skipped like one with an empty name.
							stringBuilder.Length = 0;
						}
					}

					string retValue = stringBuilder.ToString ();

					// Empty names are skipped but still advance the index.
					if (retValue != "")
					{
						retValueArray.Add (retValue);

					}

					loopCounter++;
				} // while
			} // for

			// Null again signals that nothing was found, so callers must check for null.
			if (retValueArray.Count > 0)
			{
				return (string []) (retValueArray.ToArray (typeof (string)));
			}

			return null;
		} // EnumerateDevicesFriendlyName


	} // class
}  // namespace
