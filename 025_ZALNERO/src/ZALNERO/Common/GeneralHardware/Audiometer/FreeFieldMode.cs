/*
 * Free field output mode: Monaural = 0 as the default, Binaural = 1.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    public enum FreeFieldMode
    {
        Monaural,
        Binaural,
    }
}
