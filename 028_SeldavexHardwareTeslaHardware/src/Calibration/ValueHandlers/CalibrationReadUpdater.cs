/*
 * Hands a calibration block read from the device to the value handlers: the microphone offset and
 * the calibration conditions.
 */
using Seldavex.Hardware.TeslaHardware.Communication.Structures;
using ZALNERO.Common.AudiometerCore.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers
{
    internal class CalibrationReadUpdater
    {
        private readonly MicCalibrationHandler micCalibrationHandler;
        private readonly CalibrationConditionsHandler calibrationConditions;

        public CalibrationReadUpdater(MicCalibrationHandler micCalibrationHandler, ICalibrationConditions calibrationConditions)
        {
            this.micCalibrationHandler = micCalibrationHandler;
            // The cast throws unless the given conditions are a CalibrationConditionsHandler.
            this.calibrationConditions = (CalibrationConditionsHandler)calibrationConditions;
        }

        public void TriggerChange(TransducerCalibration calibration)
        {
            // Only the first microphone offset is used.
            micCalibrationHandler.HardwareLevel = calibration.MicrophoneInputOffset[0];
            // Runs after the offset is set, so handlers of the reload event raised by Read already
            // see the new microphone level.
            calibrationConditions.Read(calibration);
        }
    }
}
