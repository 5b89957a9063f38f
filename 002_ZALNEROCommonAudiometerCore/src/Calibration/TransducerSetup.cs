/*
 * Holds a transducer's serial and type and asks the calibration features whether that type is
 * linearized; with no features, Linearized is false.
 */
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class TransducerSetup : ITransducerSetup
    {
        private readonly CalibrationFeatures calibrationFeatures;

        public TransducerSetup(CalibrationFeatures calibrationFeatures)
        {
            this.calibrationFeatures = calibrationFeatures;
            Serial = string.Empty;
            TransducerType = TransducerType.Undefined;
        }

        public TransducerSetup(CalibrationFeatures calibrationFeatures, string serial, TransducerType transducerType)
        {
            this.calibrationFeatures = calibrationFeatures;
            Serial = serial;
            TransducerType = transducerType;
        }

        public string Serial { get; set; }
        public TransducerType TransducerType { get; set; }

        public virtual bool Linearized
        {
            get
            {
                return (calibrationFeatures != null) && calibrationFeatures.IsTransducerLinearized(TransducerType);
            }
        }

        /// <summary>
        /// Each call returns a new setup with an empty serial, TransducerType.Undefined and no
        /// features, so Linearized is false.
        /// </summary>
        public static ITransducerSetup Undefined
        {
            get
            {
                return new TransducerSetup(null);
            }
        }
    }
}
