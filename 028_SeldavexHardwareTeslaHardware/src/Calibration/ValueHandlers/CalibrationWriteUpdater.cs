/*
 * Puts the values the handlers hold into a calibration block before it goes to the device or into
 * an export: the microphone offset, the calibration conditions and the standard's values.
 */
using Seldavex.Hardware.TeslaHardware.Communication.Structures;
using ZALNERO.Common.AudiometerCore.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers
{
    internal class CalibrationWriteUpdater
    {
        private readonly MicCalibrationHandler micCalibrationHandler;
        private readonly CalibrationConditionsHandler calibrationConditions;
        private readonly StandardValuesHandler standardValuesHandler;

        public CalibrationWriteUpdater(MicCalibrationHandler micCalibrationHandler, ICalibrationConditions calibrationConditions, StandardValuesHandler standardValuesHandler)
        {
            this.micCalibrationHandler = micCalibrationHandler;
            this.calibrationConditions = (CalibrationConditionsHandler)calibrationConditions;
            this.standardValuesHandler = standardValuesHandler;
        }

        public void TriggerUpdate(ref TransducerCalibration calibration)
        {
            calibration.MicrophoneInputOffset[0] = micCalibrationHandler.HardwareLevel;
            calibrationConditions.Write(ref calibration);
            standardValuesHandler.Apply(ref calibration);
        }
    }
}
