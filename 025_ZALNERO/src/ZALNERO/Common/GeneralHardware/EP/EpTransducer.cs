/*
 * EP transducer codes, with Undefined at 0.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum EpTransducer
    {
        Undefined = 0,
        EAR3A = 1,
        EAR5A = 2,
        B71 = 3,
        KH10 = 4,
        FFPower = 5,
        FFLine = 6,
        FFSpeaker = 7,
        KossR80 = 8,
        /// <summary>
        /// EARABR has no explicit value, so it is 9, one past KossR80. EAR3A is 1 here but
        /// TransducerType.EAR3A is 4.
        /// </summary>
        EARABR
    }
}
