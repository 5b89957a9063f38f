/*
 * Transducers a Tone may use, with Undefined fixed at 0 and the rest numbered in order, so
 * inserting a member shifts the numbers of all later ones.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum TransducerType
    {
        Undefined = 0,
        TDH39,
        HDA200,
        HDA280,
        B71,
        A20,
        EAR3A,
        EAR5A,
        CIR22,
        KossR80,
        Holmco8103,
        DD45,
        BKH10,
        FreeFieldPower,
        FreeFieldLine,
        FreeFieldSpeaker,
        B71Forehead,
        TDH50,
        TDH50ArtificialEar,
        DD45ArtificialEar,
        EAR3AEarSimulator,
        EAR3AHighImpedance,
        EAR3AHighImpedanceEarSimulator,
        B71HighImpedance,
        B71HighImpedanceForehead,
        HDA300,
        B81,
        B81Forehead,
        IP30,
        IP30EarSimulator,
        IP30HighImpedance,
        IP30HighImpedanceEarSimulator,
        DD450,
        DD65,
        DD65v2
    }
}
