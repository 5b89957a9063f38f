/*
 * Transducer models as codes. IowaProbe, 0x0803, shares bits with IowProbe, TDH39 and B81, so
 * compare values with equality, not with a bitwise AND.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public enum TransducerType
  {
    UnIntialized  = -1,
    Undefined     =  0,
    //VALID
    IowProbe      = 0x0001,
    TDH39         = 0x0002,
    CIR55         = 0x0004,
    EAR3A         = 0x0008,
    EAR5A         = 0x0010,
    HDA200        = 0x0020,
    HDA280        = 0x0040,
    DD45          = 0x0100,
    CIR22         = 0x0200,
    HDA300        = 0x0400,
    B81           = 0x0800,
    IP30          = 0x1000,
    IowaProbe     = 0x0803,
    OwaProbe      = 0x0E02,
    SnapProbe     = 0x0E03
  }
}
