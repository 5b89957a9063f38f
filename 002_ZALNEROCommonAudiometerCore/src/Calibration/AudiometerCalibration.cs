/*
 * Calibrates one output of the audiometer. For the chosen output, signal, frequency and filter it
 * plays the calibration level through a private classic audiometer, while the user adjusts the
 * calibration value until the level measured at the transducer matches. The value is the entry of
 * the calibration values itself, so every change is kept there; while running, the tone is sent
 * again with the new value. The allowed values run from the highest maximum of all standards to
 * 35 dB above the lowest one.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    internal class AudiometerCalibration : IAudiometerCalibration
    {
        private readonly IMeasurementLogic measurementLogic;
        private readonly IHardwareControl hardwareControl;
        private readonly ICalibrationValues calibrationValues;
        private readonly CalibrationFeatures calibrationFeatures;
        private readonly Audiometer audiometer;
        private readonly IHardwareChannel hardwareChannel;
        private TransducerType transducerType;
        private FilterType calibrationFilter;
        private object calibrationElement;
        private double? calibrationLevel;
        private double defaultCalibrationLevel;

        public AudiometerCalibration(IMeasurementLogic measurementLogic, IHardwareControl hardwareControl, ICalibrationValues calibrationValues,
            IAudiometerStandard standard, CalibrationFeatures calibrationFeatures, FeatureTable hardwareFeatures)
        {
            this.measurementLogic = measurementLogic;
            this.hardwareControl = hardwareControl;
            this.calibrationValues = calibrationValues;
            this.calibrationFeatures = calibrationFeatures;
            Standard = standard;
            // The tone is played on the first hardware channel of the first virtual channel.
            audiometer = new Audiometer(null, hardwareControl, calibrationValues, standard, calibrationFeatures, hardwareFeatures, null);
            hardwareChannel = audiometer.VirtualChannel1.HardwareChannel1;
        }

        public event EndMeasurementDelegate EndMeasurement = i => { };

        public IAudiometerStandard Standard { get; }

        public OutputTransducer Output { get; set; }

        public SignalType Signal { get; set; }

        public int Frequency { get; set; }

        public FilterType Filter { get; set; }

        /// <summary>
        /// The level played, in the unit of the calibration method; until set, the standard's
        /// default calibration level.
        /// </summary>
        public double CalibrationLevel
        {
            get { return calibrationLevel ?? defaultCalibrationLevel; }
            set { calibrationLevel = value; }
        }

        public CalibrationInfo CalibrationInfo { get; private set; }

        public double CalibrationValue
        {
            get { return calibrationValues.GetCalibrationValue(calibrationElement); }
            set
            {
                if (value < MinCalibrationValue || value > MaxCalibrationValue)
                    throw new ArgumentOutOfRangeException(nameof(value), $"The calibration value {value}dB is outside {MinCalibrationValue} to {MaxCalibrationValue}dB");

                calibrationValues.SetCalibrationValue(calibrationElement, value);
                // Muting and unmuting makes the channel read the calibration again.
                if (Running)
                {
                    audiometer.VirtualChannel1.Mute = true;
                    audiometer.VirtualChannel1.Mute = false;
                }
            }
        }

        public double MinCalibrationValue => GetCalibrationValueLimit(false);

        public double MaxCalibrationValue => GetCalibrationValueLimit(true);

        public IEnumerable<OutputTransducer> SupportedOutputs => calibrationFeatures.SupportedCalibratedOutputs;

        public int MeasurementId => 0x40010002;

        public Type GetInterfaceType => typeof(IAudiometerCalibration);

        public bool GetFeatureSupported(string name)
        {
            return false;
        }

        public bool Running { get; private set; }

        /// <summary>
        /// Reads the standard's values and the calibration entry for the current choice; a new
        /// entry starts at the lowest allowed value. While running, the tone is set up again.
        /// </summary>
        public void UpdateConfiguration()
        {
            transducerType = calibrationValues.GetTransducerType(Output);
            calibrationFilter = calibrationFeatures.GetCalibrationFilter(Filter, transducerType);
            CalibrationInfo = Standard.GetAudiometerStandardValue(Signal, transducerType, Frequency, calibrationFilter,
                audiometer.FreeFieldMode, calibrationValues.GetFreeFieldAngle(Output));
            defaultCalibrationLevel = Standard.GetDefaultCalibrationLevel(Signal, transducerType, Frequency, calibrationFilter,
                CalibrationInfo.HlSplConversion);
            calibrationElement = calibrationValues.GetCalibrationElement(Output, Signal, Frequency, calibrationFilter);
            if (calibrationValues.GetCalibrationValue(calibrationElement) < MinCalibrationValue)
                calibrationValues.SetCalibrationValue(calibrationElement, MinCalibrationValue);

            if (!Running)
                return;

            var virtualChannel = audiometer.VirtualChannel1;
            virtualChannel.Mute = true;
            virtualChannel.LevelMode = Standard.CalibrationMethod;
            virtualChannel.FilterType = Filter;
            hardwareChannel.Output = Output;
            hardwareChannel.SignalType = Signal;
            hardwareChannel.Frequency = Frequency;
            hardwareChannel.Level = CalibrationLevel;
            virtualChannel.Mute = false;
            virtualChannel.ToneSwitch = true;
        }

        public void Start()
        {
            if (Running)
                return;

            if (!measurementLogic.RequestStart(this))
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);

            Running = true;
            audiometer.Start();
            UpdateConfiguration();
        }

        public void Stop()
        {
            if (!Running)
                return;

            if (hardwareControl.Connected)
            {
                audiometer.VirtualChannel1.ToneSwitch = false;
                audiometer.VirtualChannel1.Mute = true;
            }

            audiometer.Stop();
            Running = false;
            measurementLogic.StopMeasurement(this);
        }

        private double GetCalibrationValueLimit(bool upper)
        {
            // The standard gives the limit relative to its maximum SPL; the calibration value is
            // that maximum plus the damping.
            var levelMode = Standard.CalibrationMethod;
            var splMax = levelMode == LevelMode.HL
                ? CalibrationInfo.MaxLevelHL + CalibrationInfo.HlSplConversion
                : CalibrationInfo.MaxLevelSPL;
            return splMax + Standard.GetMinMaxCalibrationValue(CalibrationInfo, transducerType, levelMode, upper);
        }
    }
}
