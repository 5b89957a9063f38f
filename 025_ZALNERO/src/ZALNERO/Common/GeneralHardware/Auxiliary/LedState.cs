namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>This enumerator is used to define what type of state an LED is in.</summary>
    public enum LedState
    {
        /// <summary>This is the off state. In this state the LED is switched off.</summary>
        LedOff = 0,
        /// <summary>This is the on state. In this state the LED is just swithed on.</summary>
        LedOn = 1,
        /// <summary>This is the flashing state.</summary>
        LedFlash = 2
    }
}
