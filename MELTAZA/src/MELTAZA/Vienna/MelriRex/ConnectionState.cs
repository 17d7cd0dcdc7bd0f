namespace MELTAZA.Vienna.MelriRex
{
    /// <summary>
    /// The states of the connection: the general states first, then the bluetooth dongle states
    /// from BT_ConnectingDongle on (IsDongleState relies on this order)
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Disconnecting,
        Connecting,
        Connected,
        DeviceLost,
        NotUsed,
        BT_ConnectingDongle,
        BT_ClosingOldConnection,
        BT_ForceCmdMode,
        BT_ConfigureDongle,
        BT_Inquiry,
        BT_CancelInquiry,
        BT_ResettingDongle,
        BT_GetNames,
        BT_CancelGetNames,
        BT_SelectDevice,
        BT_CallingDevice,
        BT_CancelCallDevice,
        BT_HoldingConnection,
        BT_SwitchingToDataMode,
        BT_BluetoothUp,
        BT_BluetoothDown,
        BT_SwitchingToCmdMode,
        BT_ClosingBluetooth
    }

    /// <summary>
    /// The status of the last bluetooth dongle command; a new command is sent only while None
    /// </summary>
    public enum DongleCmdStatus
    {
        None,
        CmdSent,
        CmdEchoReceived,
        CmdAccepted,
        SyntaxError
    }
}
