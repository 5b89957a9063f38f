/*
 * Creates calibration measurements by requested interface type. Only IAttenuatorTest is known, and
 * it is built from the measurement logic, hardware control and calibration features given to the
 * constructor.
 */
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.HardwareControl;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class CalibrationMeasurementFactory : IMeasurementCreator
    {
        private readonly IMeasurementLogic measurementLogic;
        private readonly IHardwareControl hardwareControl;
        private readonly CalibrationFeatures calibrationFeatures;

        public CalibrationMeasurementFactory(IMeasurementLogic measurementLogic, IHardwareControl hardwareControl, CalibrationFeatures calibrationFeatures)
        {
            this.measurementLogic = measurementLogic;
            this.hardwareControl = hardwareControl;
            this.calibrationFeatures = calibrationFeatures;
        }

        public string Namespace
        {
            get { return "ZALNERO.Common.GeneralHardware.HardwareCalibration"; }
        }

        public T CreateMeasurement<T>()
        {
            if (typeof (T) == typeof (IAttenuatorTest))
                return (T) (object) new AttenuatorTest(measurementLogic, hardwareControl, calibrationFeatures);
            // Any other type gives default(T), which is null for interface types.
            return default(T);
        }
    }
}
