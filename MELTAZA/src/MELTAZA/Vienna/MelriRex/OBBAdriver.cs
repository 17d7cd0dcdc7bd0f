using System.Collections.Generic;
using MELTAZA.Vienna.MelriRex.Common;

namespace MELTAZA.Vienna.MelriRex
{
    public class OBBAdriver
    {

        /// <summary>
        /// Portcontroller from Maester Controller
        /// </summary>
        private IOBBA m_IPortController;


        /// <summary>
        /// The driver for the EVRIMEX bluetooth dongle
        /// </summary>
        OBBluetoothDriverStdAlone myBtDriver;

        /// <summary>
        /// Configuration for the com port
        /// </summary>
        private ComPortSettings portSettings;

        /// <summary>
        /// Configuration for the device settings
        /// </summary>
        private DeviceConfig deviceSettings;

        /// <summary>
        /// Event method to handle connection state changed event
        /// </summary>
        public event ConnectionStateChangedEventHandler ConnectionStateChanged
        {
            add
            {
                // The event forwards to myBtDriver, which exists from the constructor onward, so
                // subscribing is valid right after construction.
                myBtDriver.ConnectionStateChanged += value;
            }

            remove
            {
                myBtDriver.ConnectionStateChanged -= value;
            }
        }


        /// <summary>
        /// Initializes a new instance of the EVRIMEX driver
        /// </summary>
        /// <param name="IPortController">The EVRIMEX controller interface</param>
        public OBBAdriver(IOBBA IPortController)
        {
            // Needed for EVRIMEX communication
            m_IPortController = IPortController;

            // Instantiate bluetooth driver
            myBtDriver = new OBBluetoothDriverStdAlone(this);

            // Init Default Port Settings
            // Reflect the most common defaults
            portSettings = new ComPortSettings();
            // An empty pin leaves authentication off; the setter trims the value, so a non-null
            // value is required.
            portSettings.BluetoothAuthPin = ""; //Authentification turned off
            portSettings.ConnectionMethod = ConnectionMethod.Automatic; // We want the full auto detection
            portSettings.ConnectionType = ConnectionType.Bluetooth; // Currently we are interested in Bluetooth only
            myBtDriver.ConnectingViaDongle = true; // Use the bluetooth dongle
            myBtDriver.TryLastDeviceFirst = true; // Check if the last device is available when starting the bluetooth connection manually

            // Init Device settings
            deviceSettings = new DeviceConfig();
            // The two arrays are separate properties; nothing checks that they have
            // the same length.
            deviceSettings.BluetoothIdString = new string[] { "DynamicArm" };
            deviceSettings.BluetoothAssignedNum = new int[] { 0x1F00 };
        }

        /// <summary>
        /// Sets or gets whether the last used device should be tried first when using automatic connection
        /// </summary>
        public bool TryLastDeviceFirst
        {
            get { return myBtDriver.TryLastDeviceFirst; }
            set { myBtDriver.TryLastDeviceFirst = value; }
        }

        /// <summary>
        /// Provides the current ConnectionState of the bluetooth connection
        /// </summary>
        public ConnectionState GetConnectionState()
        {
            return myBtDriver.GetConnectionState();
        }


        /// <summary>
        /// Gets the comport settings
        /// </summary>
        public ComPortSettings PortSettings
        {
            get { return portSettings; }
        }

        /// <summary>
        /// Gets the device settings
        /// </summary>
        public DeviceConfig DeviceSettings
        {
            get { return deviceSettings; }
        }

        /// <summary>
        /// Gets the list of available bluetooth devices
        /// </summary>
        public List<BluetoothDevice> AvailableBluetoothDevices
        {
            get { return myBtDriver.AvailableBluetoothDevices; }
        }

        /// <summary>
        /// Calls a specific bluetooth device
        /// </summary>
        /// <param name="device">The device that should be called</param>
        /// <returns>True if the connection could be established, false otherwise</returns>
        public bool CallBluetoothDevice(BluetoothDevice device)
        {
            return myBtDriver.CallBluetoothDevice(device);
        }

        /// <summary>
        /// Initializes things to put the bluetooth dongle to command mode
        /// </summary>
        public void InitForCmdMode()
        {
            if (m_IPortController != null)
            {
                m_IPortController.EVRIMEX_SwitchedMode2CommandMode();
            }
        }

        /// <summary>
        /// Initializes things to put the bluetooth in data mode
        /// </summary>
        public void InitForDataMode()
        {
            if (m_IPortController != null)
            {
                m_IPortController.EVRIMEX_SwitchedMode2DataMode();
            }
        }

        /// <summary>
        /// Controls the DTR line for the bluetooth dongle
        /// </summary>
        /// <param name="high">False sets the DTR line to low/on, true sets the DTR line to high/off</param>
        public void SwitchDTR(bool high)
        {
            if (m_IPortController != null)
            {
                m_IPortController.EVRIMEX_Switch2CmdMode(high);
            }
        }

        /// <summary>
        /// Sends a command to the bluetooth dongle
        /// </summary>
        /// <param name="data">The command string to send</param>
        public void SendCmdBTDongle(string data)
        {
            if(m_IPortController != null)
            {
                m_IPortController.EVRIMEX_Send2Adapter(data);
            }
        }

        /// <summary>
        /// Allows the connected calling program to prevent communication messages from being sent
        /// </summary>
        public void Stop()
        {
            if (m_IPortController != null)
            {
                m_IPortController.EVRIMEX_StopPortComm();
            }
        }

        /// <summary>
        /// Received the feedback from the bluetooth dongle
        /// We have packed this into a public method here so that both class implementing the IOBBA interface are treated equally
        /// </summary>
        /// <param name="data">The raw feedback data from the bluetooth dongle</param>
        public void ForwardDongleFeedback(byte[] data)
        {
            myBtDriver.ProcessDongleFeedback(data);
        }

        /// <summary>
        /// Informs the driver about a DSR status change of the bluetooth dongle (means bluetooth status change from the rs232 point of view)
        /// We have packed this into a public method here so that both class implementing the IOBBA interface are treated equally
        /// </summary>
        /// <param name="dsrStatus">Indicates the status change of the DSR line with low = false and high = true</param>
        public void ForwardDsRStatusChange(bool dsrStatus)
        {
            myBtDriver.HandleBluetoothStatusChange(dsrStatus);
        }

        /// <summary>
        /// This method starts the bluetooth connection based on the settings in the config
        /// </summary>
        public void StartBluetoothConnection()
        {
            // The state is set before LIST is sent, so the reply to LIST is handled in the
            // connecting-dongle state.
            myBtDriver.ConnectionState = ConnectionState.BT_ConnectingDongle;
            myBtDriver.SendCmdToBTDongle(DongleCommands.List);
        }

        /// <summary>
        /// This method stops the bluetooth connection
        /// </summary>
        public void StopBluetoothConnection()
        {
            myBtDriver.Disconnect();
        }
        
        /// <summary>
        /// This method needs to be called after the SelectedBtDevice was set (using the appropriate Property)
        /// to activate the new settings
        /// </summary>
        public void SetSelectedBtDevice()
        {
            myBtDriver.SetSelectedBtDevice();
        }

    }
}
