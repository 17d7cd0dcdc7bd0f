using System;
using System.IO.Ports;
using MELTAZA.Vienna.MelriRex.Common;

namespace MELTAZA.Vienna.MelriRex
{
    /// <summary>
    /// Encapsulates the com port settings needed to establish the connection with a EVRIMEX bluetooth dongle
    /// </summary>
    [Serializable]
    public class ComPortSettings
    {
        /// <summary>
        /// The baud rate of the COM1 Port. Default is 9600
        /// </summary>
        private int baudRate = 9600;
        /// <summary>
        /// The port name of the COM port. Default is COM1
        /// </summary>
        private string portName = "COM1";
        /// <summary>
        /// Store the connection method used to connect. (Manual, automatic, fix)
        /// </summary>
        private MELTAZA.Vienna.MelriRex.Common.ConnectionMethod connectionMethod;

        /// <summary>
        /// Store the connection type. Will be dependent on the client hardware (EVRIMEX or this is a test version with a bluetooth dongle only).
        /// </summary>
        private MELTAZA.Vienna.MelriRex.Common.ConnectionType connectionType;

        /// <summary>
        /// Will be used to store the bluetooth address
        /// </summary>
        private string bluetoothAddress = "";

        /// <summary>
        /// Will be used to store the bluetooth device name
        /// </summary>
        private string bluetoothName = "";

        /// <summary>
        /// Will be used to store the authentification pin for the device management
        /// </summary>
        private string bluetoothAuthPin = "";
        
        /// <summary>
        /// Will be used to store the Handshake of the port
        /// </summary>
        private Handshake handshake;
        
        /// <summary>
        /// Gets or sets the Handshake of the port
        /// </summary>
        public Handshake Handshake
        {
            get { return handshake; }
            set { handshake = value; }
        }
        
        

        /// <summary>
        ///  Gets or sets the baud rate of the selected port
        /// </summary>
        public int BaudRate
        {
            get
            {
                return this.baudRate;
            }
            set
            {
                this.baudRate = value;
            }
        }

        /// <summary>
        /// Gets or sets the port name of the selectec port
        /// </summary>
        public string PortName
        {
            get
            {
                return this.portName;
            }
            set
            {
                this.portName = value;
            }
        }

        /// <summary>
        /// Gets or sets the connection method to use
        /// </summary>
        public MELTAZA.Vienna.MelriRex.Common.ConnectionMethod ConnectionMethod
        {
            get
            {
                return this.connectionMethod;
            }
            set
            {
                this.connectionMethod = value;
            }
        }

        /// <summary>
        /// Gets or sets the connection type.
        /// Indicates which hardware is used.
        /// </summary>
        public MELTAZA.Vienna.MelriRex.Common.ConnectionType ConnectionType
        {
            get
            {
                return this.connectionType;
            }
            set
            {
                this.connectionType = value;
            }
        }

        /// <summary>
        /// Gets or sets the bluetooth address for the fixed connection method
        /// </summary>
        public string BluetoothAddress
        {
            get
            {
                return this.bluetoothAddress;
            }
            set
            {
                this.bluetoothAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the bluetooth name for the fixed connection method
        /// </summary>
        public string BluetoothName
        {
            get
            {
                return this.bluetoothName;
            }
            set
            {
                this.bluetoothName = value;
            }
        }

        /// <summary>
        /// Gets or sets the authentification pin
        /// </summary>
        public string BluetoothAuthPin
        {
            get
            {
                return this.bluetoothAuthPin;
            }
            set
            {
                // Leading and trailing blanks are removed; a null value throws here.
                this.bluetoothAuthPin = value.Trim();
            }
        }
    }
}
