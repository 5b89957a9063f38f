namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This delegate is called when loading local settings is done complete.
    /// </summary>
    public delegate void ReloadedDelegate();
}
