/*
 * Free field output mode: Monaural = 0 as the default, Binaural = 1.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    public enum FreeFieldMode
    {
        Monaural,
        Binaural,

        // Names used by the audiometer core and the device drivers.
        Direct = 2,
        FreeField = 3,
        InDirect = 4,
        None = 5,
        On = 6,
        SingleSpeaker = Monaural,
        NotFreeField = None,
    }
}
