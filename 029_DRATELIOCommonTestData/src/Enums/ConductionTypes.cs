/// <summary>
/// Conduction of the "sound type"
/// </summary>
namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Identify the sound source at Free Field
    /// </summary>
    public enum ConductionTypes
    {
        /// <summary>
        /// Air conducted.
        /// </summary>
        AC,

        /// <summary>
        /// Bone conducted.
        /// </summary>
        BC,

        /// <summary>
        /// Free field.
        /// </summary>
        FF,

        /// <summary>
        /// Insert phone.
        /// </summary>
        IP,

        /// <summary>
        /// None.
        /// </summary>
        None,

        // Names used by other parts.
        Mixed,
        HighFrequency,
        AirWithFreeField,
        NoResponse,
        Masking,
        Other,
        TEN,
        Placebo,
        HR_Spkr,
        CptPrimary,
        CptConfirmation,
        BonePrimary,
        BoneMasking,
        MaskingCompleted,
        AckageSWedel,
        InComPoint,
        MaskedAir,

        // Other names of the members above.
        Air = AC,
        AirConduction = AC,
        ac = AC,
        Bone = BC,
        BoneConduction = BC,
        bc = BC,
        SoundField = FF,
        Soundfield = FF,
        Free = FF,
        FieldConduction = FF,
        SF = FF,
        ff = FF,
        InsertPhones = IP,
        INSERTPHONES = IP,
        Insert = IP,
        Phones = IP,
        Inserphone = IP,
        eh = IP,
        AirConductionInsert = IP,
        Undefined = None,
        Unknown = None,
        NotTested = None
    }
}
