/*
 * Transducer codes in which several members are computed from others. The two headset members
 * defined by adding 13 land on 14 and 15, the four that follow run from 39 to 42, and the members
 * after OwaProbe continue at 54 to 57. Probes start at 50, and the codes at 100 and 101 sit apart.
 */
namespace ZALNERO.Common.GeneralHardware.Common
{
    /// <summary>
    /// This is the types of transducers that can be used by the ASSR module
    /// </summary>
    public enum TransducerType
    {
        UnknownTransducer = -1,
        // Headsets
        TDH39 = 1,
        EARABR = 2,
        B71 = 3,
        IP30ASSR = TransducerType.EARABR + 13,

        BeraPhone = TransducerType.TDH39 + 13,
        CallisteoRight500baseHz = TransducerType.BeraPhone + 25,
        CallisteoRight250baseHz,
        CallisteoLeft500baseHz,
        CallisteoLeft250baseHz,

        // Probes
        IowProbe = 50,
        EarCupSanibel = 51, // Shoulder box

        // AcuSense transducers
        CIR55 = 52,
        DD45 = 100,
        DD45v2,
        OwaProbe = 53,

        // Affiniti transducers
        IowaProbe = TransducerType.OwaProbe + 1,
        CIR57,
        // Probes
        IP30ABR = TransducerType.IowaProbe + 2,
        EarCupSanibelIP30 = TransducerType.IowaProbe + 3,

        SnapProbe = 57,

    }
}
