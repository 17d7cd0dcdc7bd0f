/*
 * DeviceConfig holds one timing object and two bluetooth arrays, and DeviceTimingStruct holds four
 * integer timing values with plain get and set access. The timing object is built once in the
 * DeviceConfig constructor and handed out by reference, so every holder of it sees the same
 * values. The arrays start as null and stay that way until a caller assigns them.
 */
namespace MELTAZA.Vienna.MelriRex
{
    public class DeviceConfig
    {
        
        #region Members
        
        private DeviceTimingStruct timings;
        /// <summary>
        /// Null until assigned; the setter stores the caller's array reference without copying it,
        /// so later edits to that array show through here.
        /// </summary>
        private string[] bluetoothIdString;
        private int[] bluetoothAssignedNum;
       
        #endregion Members

        #region Constructor
        
        public DeviceConfig()
        {
            // Timings is read-only and created here; callers change its members instead of
            // replacing it.
            timings = new DeviceTimingStruct();

        }
        #endregion Constructor

        #region Properties

        public DeviceTimingStruct Timings
        {
            get
            {
                return timings;
            }
        }

        public string[] BluetoothIdString
        {
            get { return bluetoothIdString; }
            set { bluetoothIdString = value; }
        }

        public int[] BluetoothAssignedNum
        {
            get { return bluetoothAssignedNum; }
            set { bluetoothAssignedNum = value; }
        }

        #endregion Properties
    }

    /// <summary>
    /// Despite its name this is a class, so every caller of Timings shares one instance. The
    /// setters take any int without range checks, and each value is 0 until set.
    /// </summary>
    public class DeviceTimingStruct
    {
        #region Members
        
        private int connectionTimeout;
        private int connectionTimeoutStartup;
        private int intervalAliveCmd;
        private int maxCmdDelay;

        #endregion Members

        #region Properties
        public int ConnectionTimeout
        {
            get
            {
                return connectionTimeout;
            }
            set
            {
                connectionTimeout = value;
            }
        }

        public int ConnectionTimeoutStartup
        {
            get
            {
                return connectionTimeoutStartup;
            }
            set
            {
                connectionTimeoutStartup = value;
            }
        }

        public int IntervalAliveCmd
        {
            get
            {
                return intervalAliveCmd;
            }
            set
            {
                intervalAliveCmd = value;
            }
        }

        public int MaxCmdDelay
        {
            get
            {
                return maxCmdDelay;
            }
            set
            {
                maxCmdDelay = value;
            }
        }
        #endregion Properties
    }
}
