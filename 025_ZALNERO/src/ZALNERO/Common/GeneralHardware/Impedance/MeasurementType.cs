/*
 * Fixed codes for each measurement and calibration kind. Measurement codes start with 0x0002 and
 * calibration codes with 0x4002, so (value & 0x40000000) != 0 picks out calibration members, for
 * example PressureCalibration 0x40020003.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance
{
  public enum MeasurementType
  {
    Tympanometry = 0x00020001,
    Reflex = 0x00020002,
    Decay = 0x00020003,
    Latency = 0x00020004,
    EtfPerforated = 0x00020005,
    EtfPatulous = 0x00020006,
    SweptProbeTone = 0x00020007,
    WideBandAbsorbance = 0x00020008,
    WideBandeTympanometry = 0x00020009,
    WideBandReflex = 0x0002000a,
    ManualTympanometry = 0x00021000,
    ReflexScrenner = 0x0002000b,
    ESRT = 0x0002000c,
    WidebandAdmittanceMeasurement = 0x0002000d,

    TransducerCalibration = 0x40020001,
    ProbeSpeakerCalibration = 0x40020002,
    PressureCalibration = 0x40020003,
    VolumeCalibration = 0x40020004,
    PressureTest = 0x40020005,
    VolumeTest = 0x40020006,
    VolumeCalibration2 = 0x40020007,
    WidebandCalibrationLowLevel = 0x40020008,
    WidebandCalibration = 0x40020009,
  }
}
