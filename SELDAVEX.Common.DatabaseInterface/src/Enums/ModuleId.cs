/*
 * The host's measurement modules that sessions belong to. Null (0) is no module, so no real
 * module is 0; (ModuleId)(-1) stands for all modules. Aud, Oae and Abr are other spellings of
 * Audio, OAE and ABR. Tympanometry is a module of its own, apart from Tymp.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public enum ModuleId
    {
        Null = 0,
        Audio = 1,
        AOR = 2,
        OAE = 3,
        Tymp = 4,
        Root = 5,
        UnknownModule = 6,
        Vivosonic = 7,
        Attenuator = 8,
        ABR = 9,
        Masking = 10,
        ASSR = 11,
        Psychoacoustics = 12,
        Speech = 13,
        AC440 = 14,
        AIDAudiometry = 15,
        AIDOae = 16,
        Rgp = 21,
        Teoae = 22,
        VideoNystagmography = 23,
        Vhit = 24,
        Session = 25,
        SMA7 = 26,
        Tympanometry = 27,
        MADSP700 = 28,

        Aud = Audio,
        Oae = OAE,
        Abr = ABR
    }
}
