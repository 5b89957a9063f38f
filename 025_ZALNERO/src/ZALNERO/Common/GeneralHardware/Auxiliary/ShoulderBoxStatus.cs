/*
 * Names the kind of shoulder box as a short-backed enum and defines a delegate that passes one
 * such value.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public enum ShoulderBoxStatus : short
    {
        /// <summary>
        /// Undefined is -1 and Disconnected is 0, so default(ShoulderBoxStatus) means Disconnected,
        /// not Undefined.
        /// </summary>
        Undefined = -1,
        Disconnected = 0,
        Imp = 1,
        Abr = 2,
        BeraPhone = 25088,
        EdisonBox = 111,
        AT235Pen = 32,
        AT235ProbeBox = 33,
        RomePen = 34,
        RomeProbeBox = 35
    }

    public delegate void ShoulderBoxStatusDelegate(ShoulderBoxStatus shoulderBoxStatus);
}
