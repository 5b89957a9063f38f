/*
 * Reads the current pressure of one of three sensors, chosen through a ushort-backed enum.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public enum PressureSensorType: ushort
  {
    BarometerSensor = 0x0000,
    PumpModuleSensor = 0x0001,
    ProbeboxSensor = 0x0002
  }

  public interface IPressureSensors
  {
    double GetPressure(PressureSensorType sensorType);
  }

}
