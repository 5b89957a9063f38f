/*
 * Names the icon for each kind of measurement, with None as the zero default.
 */
namespace DRATELIO.ViewModelsLib.Enums
{
    public enum MeasurementIconTypeEnum
    {
        None,
        Tympanogram,
        TympReflex,
        TympReflexReversed,
        ReflexDecay,
        ReflexDecayReversed,
        EtfIntact,
        EtfPerforated,
        Audiometry,
        SpeechAudiometry,
        OtoacousticEmission,
        Special
    }
}
