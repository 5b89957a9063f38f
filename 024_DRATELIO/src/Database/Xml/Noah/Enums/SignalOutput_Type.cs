namespace DRATELIO.Database.Xml.Noah.Enums
{
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0"), System.Serializable, System.Xml.Serialization.XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum SignalOutput_Type
    {
        Unknown = 0,
        NoSignalOutput = 1,
        AirConductorLeft = 2,
        AirConductorRight = 3,
        AirConductorBinaural = 4,
        BoneConductorLeft = 5,
        BoneConductorRight = 6,
        BoneConductorBinaural = 7,
        FreeFieldLeft = 8,
        FreeFieldRight = 9,
        FreeFieldBinaural = 10,
        InsertPhoneLeft = 11,
        InsertPhoneRight = 12,
        InsertPhoneBinaural = 13,
        User1 = 14,
        User2 = 15,
        User3 = 16,
        Ipsilateral = 17,
        Contralateral = 18,
    }
}
