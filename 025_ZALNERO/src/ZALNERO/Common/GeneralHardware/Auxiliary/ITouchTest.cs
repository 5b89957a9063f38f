/*
 * Starts a touch test for the chosen TouchOption areas, stops it, and reports touches through
 * TouchPressed.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    /// <summary>
    /// Off is 0; UpperLeft and LowerRight are 1 and 2, and Button is 0x0100 (256).
    /// </summary>
    public enum TouchOption
    {
        Off = 0x0000,
        UpperLeft = 0x0001,
        LowerRight = 0x0002,
        Button = 0x0100
    }

    public interface ITouchTest
    {
        void Start(TouchOption touchOption);

        void Stop();

        event Action<TouchOption> TouchPressed;
    }
}
