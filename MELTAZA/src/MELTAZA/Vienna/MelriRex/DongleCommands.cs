using System.Collections.Generic;

namespace MELTAZA.Vienna.MelriRex
{
    /// <summary>
    /// Defines standard EVRIMEX bluetooth dongle commands
    /// </summary>
    public static class DongleCommands
    {
        /// <summary>
        /// Used to identify bluetooth command parameter holding the BluetoothAddress
        /// </summary>
        public const string AddrPlaceHolder = "BluetoothAddress";

        /// <summary>
        /// Used to identify bluetooth command parameter holding the Pin
        /// </summary>
        public const string PinPlaceHolder = "Pin";

        /// <summary>
        /// Used to identify a bluetooth command syntax error
        /// </summary>
        public const string SyntaxError = "SYNTAX ERROR";

        /// <summary>
        /// Used to identify end of bluetooth inquiry
        /// </summary>
        public const string InquiryPartial = "INQUIRY_PARTIAL";

        /// <summary>
        /// Used to identify end of bluetooth inquiry
        /// </summary>
        public const string Inquiry = "INQUIRY";

        /// <summary>
        /// Used to identify the bluetooth device name query
        /// </summary>
        public const string Name = "NAME";

        /// <summary>
        /// Used to identify the bluetooth device name query error code
        /// </summary>
        public const string NameError = "NAME ERROR";

        /// <summary>
        /// Used to identify the "bionic_link" needed for successful bluetooth communication
        /// </summary>
        public const string BionicLink = "bionic_link";

        /// <summary>
        /// Used to detect command accepted == false
        /// </summary>
        public static DongleCommand NoCmd = new DongleCommand("", false, "", "", 1000);

        /// <summary>
        /// This matches the "device inquiry" command
        /// </summary>
        public static DongleCommand InquiryAddress = new DongleCommand("INQUIRY 5", false, "", "INQUIRY_PARTIAL", 20000);

        /// <summary>
        /// This matches the cancel "inquiry" command
        /// </summary>
        public static DongleCommand InquiryCancel = new DongleCommand("IC", true, "", "", 3000);
        
        /// <summary>
        /// This matches the "get bluetooth device name" command
        /// </summary>
        public static DongleCommand GetName = new DongleCommand("NAME BluetoothAddress", false, "", "NAME BluetoothAddress", 10000);
        
        /// <summary>
        /// This matches the "list connections" command
        /// </summary>
        public static DongleCommand List = new DongleCommand("LIST", false, "", "LIST 0", 1000);
        
        /// <summary>
        /// This matches the "reset bluetooth dongle" command
        /// </summary>
        public static DongleCommand Reset = new DongleCommand("RESET", false, "", "READY.", 2000);
        
        /// <summary>
        /// This matches the "call device by bluetooth address" command
        /// </summary>
        public static DongleCommand CallAddress = new DongleCommand("CALL BluetoothAddress 1101 RFCOMM", false, "CALL 0", "CONNECT 0 RFCOMM 1 BluetoothAddress", 7500);

        /// <summary>
        /// This matches the "close connection(s)" command
        /// </summary>
        public static DongleCommand CloseConnection = new DongleCommand("CLOSE 0", false, "", "NO CARRIER", 1000);
        
        /// <summary>
        /// This matches the "turn authentification off" command
        /// </summary>
        public static DongleCommand AuthentificationOff = new DongleCommand("SET BT AUTH *", false, "", "", 1000);
        
        /// <summary>
        /// This matches the "SET BT AUTH" with a pin command
        /// </summary>
        public static DongleCommand AuthentificationPin = new DongleCommand("SET BT AUTH * Pin", false, "", "", 1000);

        /// <summary>
        /// This matches the "switch to bluetooth dongle cmd mode" command
        /// (We use the DTR at this time it is high so no command is needed
        /// </summary>
        public static DongleCommand SwitchToCmdMode = new DongleCommand("", false, "", "READY.", 1000);
        
        /// <summary>
        /// This matches the "switch to bluetooth dongle data mode" command 
        /// </summary>
        public static DongleCommand SwitchToDataMode = new DongleCommand("SELECT 0", true, "", "", 1000);
    }
}
