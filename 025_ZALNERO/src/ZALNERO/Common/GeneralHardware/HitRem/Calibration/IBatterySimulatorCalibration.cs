/*
 * Calibrates the battery simulator: it sets the test voltage and impedance, exposes voltage and
 * current offset and gain with double-array limits, and reports current per frequency.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface IBatterySimulatorCalibration : IMeasurement
    {
        double TestVoltage { get; set; }
        double TestImpedance { get; set; }

        short VoltageOffset { get; set; }
        double[] VoltageOffsetLimits { get; }
        float VoltageGain { get; set; }
        double[] VoltageGainLimits { get; }

        short CurrentOffset { get; set; }
        double[] CurrentOffsetLimits { get; }
        float CurrentGain { get; set; }
        double[] CurrentGainLimits { get; }

        event BatteryCurrentDelegate BatteryCurrent;
    }
}
