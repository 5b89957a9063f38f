/*
 * The microphone input offset of the device's calibration: CalibrationLevel in dB, HardwareLevel in
 * the device's 1/100 dB.
 */
using System;
using Seldavex.Hardware.TeslaHardware.Communication;

namespace Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers
{
    internal class MicCalibrationHandler
    {
        public double CalibrationLevel { get; set; }

        public short HardwareLevel
        {
            get => (short)Math.Round(CalibrationLevel * Constants.LevelScale);
            set => CalibrationLevel = value / Constants.LevelScale;
        }
    }
}
