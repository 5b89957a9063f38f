namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    /// <summary>
    /// Makes life easier when sending function from the API.
    /// </summary>
    public delegate void OnMessageDelegate(ABRISMessageType messType);
}
