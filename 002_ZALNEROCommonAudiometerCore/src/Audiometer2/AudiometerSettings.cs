/*
 * Answers capability questions for the audiometer from the hardware control interfaces, the
 * calibration values and the audiometer standard. Supported signals, outputs and channel counts
 * are read from the hardware. Calibrated frequencies and maximum levels first map the requested
 * filter to a calibration filter for the output's transducer type, using calibrationFeatures. When
 * there are no calibration values or no mapping, they return an empty collection instead of
 * throwing. GetMaxLevels passes the calibrated frequencies, together with the output's free-field
 * angle, to the audiometer standard.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using FilterType = ZALNERO.Common.GeneralHardware.Audiometer.FilterType;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    internal class AudiometerSettings : IAudiometerSettings
    {
        private readonly IInputControl inputControl;
        private readonly IAudiometerControl audiometerControl;
        private readonly IOutputControl outputControl;
        private readonly ICalibrationValues calibrationValues;
        private readonly CalibrationFeatures calibrationFeatures;
        private readonly IAudiometerStandard audiometerStandard;

        public AudiometerSettings(IInputControl inputControl,
            IOutputControl outputControl, IAudiometerControl audiometerControl,
            ICalibrationValues calibrationValues, CalibrationFeatures calibrationFeatures, IAudiometerStandard audiometerStandard)
        {
            this.inputControl = inputControl;
            this.audiometerControl = audiometerControl;
            this.outputControl = outputControl;
            this.calibrationValues = calibrationValues;
            this.calibrationFeatures = calibrationFeatures;
            this.audiometerStandard = audiometerStandard;
        }

        /// <summary>
        /// The warble values are only stored here; nothing in this class reads them.
        /// </summary>
        public double WarbleFrequency { get; set; }
        public double WarbleIntensity { get; set; }
        public bool UseSharedPulsing { get; set; }

        public IEnumerable<SignalType> SupportedSignals
        {
            get
            {
                // Converts the hardware signal and input lists into supported signal types, and
                // leaves out Free, SpeechTalkForward and ILTASS speech noise (which this audiometer
                // cannot present) so they are never offered as selectable signals.
                return
                    EnumConverter.GetSupportedSignalTypes(inputControl.SupportedSignals, inputControl.SupportedInputs)
                        .Where(
                            signalType =>
                                signalType != SignalType.Free && signalType != SignalType.SpeechTalkForward &&
                                signalType != SignalType.SpeechNoiseIltass);
            }
        }

        public IEnumerable<OutputTransducer> SupportedOutputs
        {
            get { return audiometerControl.SupportedOutputs; }
        }

        public int SupportedOutputChannels
        {
            get { return outputControl.NumberOfOutputChannels; }
        }

        /// <summary>
        /// Asks the hardware whether the output's calibrated transducer type supports the Linear
        /// filter for this signal; the method below does the same for FreeField.
        /// </summary>
        public bool GetSupportsLinear(OutputTransducer outputTransducer, SignalType signalType)
        {
            return audiometerControl.GetSupportsFilter(calibrationValues.GetTransducerType(outputTransducer), signalType,
                ZALNERO.Common.HardwareControl.Audiometer.FilterType.Linear);
        }

        public bool GetSupportsEquivalentFreeField(OutputTransducer outputTransducer, SignalType signalType)
        {
            return audiometerControl.GetSupportsFilter(calibrationValues.GetTransducerType(outputTransducer), signalType,
                ZALNERO.Common.HardwareControl.Audiometer.FilterType.FreeField);
        }

        public IEnumerable<int> GetCalibratedFrequencies(OutputTransducer output, SignalType signalType,
            FilterType filterType)
        {
            // Without calibration values no frequency counts as calibrated, so callers get an
            // empty list rather than an exception.
            if (calibrationValues == null)
                return new List<int>();
            var mappedFilterType = calibrationFeatures.SafeGetCalibrationFilter(
                filterType,
                calibrationValues.GetTransducerType(output));
            // A null mapping means this filter has no calibration filter for the transducer type,
            // which also results in an empty list.
            if (mappedFilterType != null)
            {
                return calibrationValues.GetFrequencies(output, signalType, mappedFilterType.Value);
            }
            return new List<int>();
        }

        public IEnumerable<LevelInfo> GetMaxLevels(OutputTransducer output, SignalType signalType, FilterType filterType,
            LevelMode levelMode,
            FreeFieldMode freeFieldMode)
        {
            if (calibrationValues == null)
            {
                return new LevelInfo[0];
            }
            var transducerType = calibrationValues.GetTransducerType(output);
            // Runs the same filter mapping again, so when the mapping below is null this list is
            // empty as well.
            var frequencies = GetCalibratedFrequencies(output, signalType, filterType);
            var mappedFilterType = calibrationFeatures.SafeGetCalibrationFilter(filterType,
                transducerType);
            // The free-field angle is read for every output, whether or not the level mode or
            // free-field mode uses it.
            var offsetAngle = calibrationValues.GetFreeFieldAngle(output);
            if (mappedFilterType != null)
            {
                // Each calibrated frequency is handed to the standard, which produces the level
                // information together with the filter, level mode, free-field mode and angle.
                return audiometerStandard.GetMaxLevels(signalType, transducerType, frequencies,
                    mappedFilterType.Value, levelMode, freeFieldMode, offsetAngle);
            }
            return new LevelInfo[0];
        }

        /// <summary>
        /// Gets the input, output and audiometer control interfaces from one hardware control, so
        /// all queries refer to the same device.
        /// </summary>
        public static IAudiometerSettings Create(IHardwareControl hardwareControl, ICalibrationValues calibrationValues,
            CalibrationFeatures calibrationFeatures, IAudiometerStandard audiometerStandard)
        {
            return new AudiometerSettings(hardwareControl.GetControlInterface<IInputControl>(),
                hardwareControl.GetControlInterface<IOutputControl>(),
                hardwareControl.GetControlInterface<IAudiometerControl>(), calibrationValues, calibrationFeatures, audiometerStandard);
        }
    }
}
