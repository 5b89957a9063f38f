/*
 * Names a calibration value that changed: the output and the standard entry it belongs to.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer.Calibration
{
    public class OutputCalibrationKey
    {
        public OutputCalibrationKey(OutputTransducer output, CalibrationInfo calibrationInfo)
        {
            Output = output;
            CalibrationInfo = calibrationInfo;
        }

        public OutputTransducer Output { get; }
        public CalibrationInfo CalibrationInfo { get; }
    }
}
