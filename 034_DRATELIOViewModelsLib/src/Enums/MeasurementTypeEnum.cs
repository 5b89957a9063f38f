namespace DRATELIO.ViewModelsLib.Enums
{
    //DO NOT change the order, otherwise the menu will no longer be sorted
    //the list must correspond with the english list SesionListMenu.yml
    public enum MeasurementTypeEnum
    {
        None,
        Tympanometry,
        TympReflex,
        Reflex,
        ReflexDecay,
        EtfIntact,
        EtfPerforated,
        ToneAudiometry,
        SpeechAudiometry,
        QuickSinAudiometry,
        FreiburgerAudiometry,
        SisiAudiometry,
        ToneDecayAudiometry,
        AblbAudiometry,
        MlbAudiometry,
        LangenbeckAudiometry,
        OtoacousticEmission
    }
}
