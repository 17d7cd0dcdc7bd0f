namespace MELTAZA.Vienna.MelriRex.Common
{
    /// <summary>
    /// The way the connection is established
    /// </summary>
    public enum ConnectionMethod
    {
        Manual,
        Automatic,
        Fix
    }

    /// <summary>
    /// The client hardware used for the connection: the EVRIMEX adapter or a bluetooth dongle only
    /// </summary>
    public enum ConnectionType
    {
        EVRIMEX,
        Bluetooth
    }
}
