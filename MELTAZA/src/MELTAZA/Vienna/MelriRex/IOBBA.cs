namespace MELTAZA.Vienna.MelriRex
{
    /// <summary>
    /// The port controller that the caller hands to OBBAdriver: it owns the serial port of the
    /// bluetooth dongle
    /// </summary>
    public interface IOBBA
    {
        /// <summary>
        /// The dongle was put in command mode: its feedback is dongle feedback again
        /// </summary>
        void EVRIMEX_SwitchedMode2CommandMode();

        /// <summary>
        /// The dongle was put in data mode: the link to the device is open
        /// </summary>
        void EVRIMEX_SwitchedMode2DataMode();

        /// <summary>
        /// Sets the DTR line: false sets it low/on, which switches the dongle to command mode, true
        /// sets it high/off
        /// </summary>
        void EVRIMEX_Switch2CmdMode(bool high);

        /// <summary>
        /// Sends a command line to the dongle
        /// </summary>
        void EVRIMEX_Send2Adapter(string data);

        /// <summary>
        /// Stops the communication over the port
        /// </summary>
        void EVRIMEX_StopPortComm();
    }
}
