/*
 * Runs free-field speaker calibration: a model drives a hardware measurement for the selected
 * loudspeaker, and a values class supplies and stores that speaker's reference levels. On
 * connection the model obtains the values object and the measurement, wires the per-result and end
 * callbacks, and enables Start only when a sound room monitor is identified. Each result is
 * compared with the stored theoretical maximum and the standard's maximum SPL, and damping outside
 * 0 to 35 becomes an error. Store is enabled only after a run with no error code and no errors,
 * and it writes the measured maxima back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.MvvmTools;
using ZALNERO.Common.CommonTools.UiTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace ZALNERO.Common.AudiometerCore.Calibration.FreeFieldAdjustment
{
    public sealed class FreeFieldAdjustmentModel : IFreeFieldAdjustmentModel, INotifyPropertyChanged
    {
        #region static readonly members

        /// <summary>
        /// Candidate speakers in order; Activate takes the first SpeakerCount entries, so a count
        /// of 2 yields FreeField1 and FreeField2, and a count above four still yields only these
        /// four.
        /// </summary>
        static readonly OutputTransducer[] AllFreeFieldOutputs =
        {
            OutputTransducer.FreeField1,
            OutputTransducer.FreeField2,
            OutputTransducer.FreeField3,
            OutputTransducer.FreeField4,
        };

        #endregion

        #region private readonly members

        private readonly IHardwareModel hardwareModel;
        private readonly IInvokeHandler invokeHandler;
        /// <summary>
        /// Created anew in OnConnected; Start, Stop and the callbacks need it set, so the model
        /// must be connected before they are used.
        /// </summary>
        private ZALNERO.Common.GeneralHardware.HitRem.Calibration.IFreeFieldAdjustmentMeasurement freeFieldAdjustmentMeasurement;
        #endregion

        #region private members

        /// <summary>
        /// Out-of-range results as (signal type, frequency, error in whole units). The list is
        /// filled only through the invoke handler and cleared at each Start, and any entry blocks
        /// storing.
        /// </summary>
        private readonly ObservableCollection<Tuple<SignalType, int, int>> errors = new ObservableCollection<Tuple<SignalType, int, int>>();
        private ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer[] outputs;
        private readonly ObservableCollection<MeasurementEntry> measurements = new ObservableCollection<MeasurementEntry>();
        private ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer output;
        private IFreeFieldSetup freeFieldSetup;
        private bool canStart = true;
        private FreeFieldAdjustmentValues freeFieldAdjustmentValues;
        private IConnectorIdentification connectorIdentification;
        private bool canStore;
        private readonly ICalibrationChangeNotifier calibrationChangeNotifier;

        #endregion

        #region constructor

        public FreeFieldAdjustmentModel(IHardwareModel hardwareModel, ICalibrationChangeNotifier calibrationChangeNotifier, IInvokeHandler invokeHandler)
        {
            this.hardwareModel = hardwareModel;
            this.invokeHandler = invokeHandler;
            this.calibrationChangeNotifier = calibrationChangeNotifier;
            // OnConnected runs when IsConnected becomes true and OnDisconnected when it becomes
            // false, so the measurement and values objects are set up per connection.
            hardwareModel.Subscribe(() => hardwareModel.IsConnected, true, OnConnected, true);
            hardwareModel.Subscribe(() => hardwareModel.IsConnected, false, OnDisconnected, true);
            // Any change of Output reloads the reference levels for that speaker, so setting
            // Output in Activate or Stop refreshes the comparison values.
            this.Subscribe(() => Output, _ => freeFieldAdjustmentValues.LoadReferenceCalibration(Output), false);
        }


        #endregion

        #region private/public members

        public event Action<SignalType, int, int> ErrorOccured = (_, __, ___) => { };

        public OutputTransducer[] Outputs
        {
            get { return outputs; }
            set
            {
                // Arrays are compared by reference, not content, so a new array holding the same
                // speakers still raises the change notification.
                if (Equals(value, outputs)) return;
                outputs = value;
                OnPropertyChanged("Outputs");
            }
        }

        public OutputTransducer Output
        {
            get { return output; }
            set
            {
                if (value == output) return;
                output = value;
                OnPropertyChanged("Output");
            }
        }

        public IEnumerable<MeasurementEntry> Measurements { get { return measurements; } }
        public bool CanStart
        {
            get { return canStart; }
            private set
            {
                if (value == canStart) return;
                canStart = value;
                OnPropertyChanged("CanStart");
            }
        }

        public bool CanStore
        {
            get { return canStore; }
            private set
            {
                if (value == canStore) return;
                canStore = value;
                OnPropertyChanged("CanStore");
            }
        }

        #region Progress

        private double progress;

        public double Progress
        {
            get { return progress; }
            set
            {
                if (value.Equals(progress)) return;
                progress = value;
                OnPropertyChanged("Progress");
            }
        }

        #endregion

        /// <summary>
        /// Returns false without starting when no sound room monitor is identified; progress,
        /// errors and CanStore are reset even then, while earlier measurements are kept.
        /// </summary>
        public bool Start()
        {
            Progress = 0;
            errors.Clear();

            CanStore = false;

            if (connectorIdentification.GetId("SoundRoomMonitor") == 0)
                return false;

            CanStart = false;

            measurements.Clear();
            // Each result callback advances Progress by this share. With 11 pure-tone frequencies,
            // TotalMeasurements is 2 × 11 + 2 = 24, so each result adds 1/24.
            progressStep = 1.0 / freeFieldAdjustmentValues.TotalMeasurements;

            // The hardware output and frequency list come from the values object, which must
            // already have loaded the reference calibration for Output.
            freeFieldAdjustmentMeasurement.OutputTransducer = freeFieldAdjustmentValues.HitRemOutput;
            freeFieldAdjustmentMeasurement.MeasureFrequencies = freeFieldAdjustmentValues.Frequencies;


            freeFieldAdjustmentMeasurement.Start();
            return true;
        }

        /// <summary>
        /// Resetting Output to NotSet clears the reference levels through the Output subscription,
        /// so a speaker must be selected again before the next run.
        /// </summary>
        public void Stop()
        {
            CanStart = true;
            freeFieldAdjustmentMeasurement.Stop();
            Output = OutputTransducer.NotSet;
            Progress = 0;
        }

        /// <summary>
        /// Writes every measured theoretical maximum, reloads the references so later comparisons
        /// use the new values, then reports one changed key per calibration entry for the current
        /// output.
        /// </summary>
        public void Store()
        {
            CanStore = false;
            // The entries must contain exactly one 1000 Hz pure-tone result, because the values
            // object derives the speech level from it.
            freeFieldAdjustmentValues.Store(Measurements.Select(entry => entry.GetTheoreticalMaxLevelInfo()));

            freeFieldAdjustmentValues.LoadReferenceCalibration(Output);

            if (calibrationChangeNotifier != null)
                calibrationChangeNotifier.Notify(freeFieldAdjustmentValues.CalibrationInfos
                    .Select(info => new OutputCalibrationKey(output, info)));
        }

        /// <summary>
        /// Reads the speaker count from the calibration setup, offers that many outputs and selects
        /// the first, which triggers a reference load. An empty list leaves Output at the enum's
        /// default value.
        /// </summary>
        public void Activate()
        {
            freeFieldSetup = hardwareModel.GetInterface<ICalibrationSetup>().FreeFieldSetup;
            Outputs = AllFreeFieldOutputs.Take(freeFieldSetup.SpeakerCount()).ToArray();
            Output = Outputs.FirstOrDefault();

            CanStore = false;
        }

        public IEnumerable<Tuple<SignalType, int, int>> Errors { get { return errors; } }

        #endregion

        #region event members

        public event Action<int> MeasurementEnded = _ => { };

        #endregion

        #region private members

        #region OnConnected and OnDisconnected

        private void OnConnected()
        {
            // Both objects are obtained again for each connection. FindMeasurementDamping is
            // handed over as a delegate, so it reads whatever references are loaded when the
            // measurement calls it.
            freeFieldAdjustmentValues = hardwareModel.GetInterface<FreeFieldAdjustmentValues>();

            freeFieldAdjustmentMeasurement = hardwareModel.CreateMeasurement<ZALNERO.Common.GeneralHardware.HitRem.Calibration.IFreeFieldAdjustmentMeasurement>();
            freeFieldAdjustmentMeasurement.NewMeasurement += OnNewMeasurement;
            freeFieldAdjustmentMeasurement.EndMeasurement += OnEndMeasurement;

            freeFieldAdjustmentMeasurement.FindMeasurementDamping = freeFieldAdjustmentValues.FindMeasurementDamping;

            connectorIdentification = hardwareModel.GetInterface<IConnectorIdentification>();
            // A zero id means no sound room monitor, so Start stays disabled; Start repeats this
            // check itself.
            CanStart = connectorIdentification.GetId("SoundRoomMonitor") != 0;
        }

        private void OnDisconnected()
        {
            // There is nothing to detach if no connection was ever made.
            if (freeFieldAdjustmentMeasurement == null) return;
            freeFieldAdjustmentMeasurement.NewMeasurement -= OnNewMeasurement;
            freeFieldAdjustmentMeasurement.EndMeasurement -= OnEndMeasurement;
        }
        #endregion

        #region events

        #region NewMeasurement and ErrorMeasurement

        private double progressStep;



        /// <summary>
        /// Called once per measured signal. The difference is the shift from the stored theoretical
        /// maximum; the damping is how far the measured maximum lies above the standard's maximum
        /// SPL.
        /// </summary>
        private void OnNewMeasurement(SignalType signalType, int frequency, double measured, double measuredTheoreticalMax)
        {
            Progress += progressStep;

            var calibrated = freeFieldAdjustmentValues.GetTheoreticalMax(signalType, frequency);
            var difference = measuredTheoreticalMax - calibrated;

            var maxSpl = freeFieldAdjustmentValues.GetMaxSpl(signalType, frequency);
            var damping = measuredTheoreticalMax - maxSpl;

            // The collections change only through the invoke handler, and the call is queued, so
            // entries may appear after this method has returned.
            invokeHandler.BeginInvoke(() => AddMeasurement(signalType, frequency, measured, measuredTheoreticalMax, difference, damping));

            // Negative damping means the speaker falls short of the standard's maximum. For
            // example, damping -2.3 gives Convert.ToInt32(3.29) = 3 as the error.
            if (damping < 0)
            {
                OnErrorMeasurement(signalType, frequency, Convert.ToInt32(-damping + 0.99));
                return;
            }

            // Damping above 35 is also an error. For example, damping 40 gives
            // Convert.ToInt32(-5.99) = -6, so this case is reported as a negative value. Damping
            // from 0 to 35 passes.
            if (damping > 35)
                OnErrorMeasurement(signalType, frequency, Convert.ToInt32(-damping + 34.01));
        }

        private void OnErrorMeasurement(SignalType signalType, int frequency, int error)
        {
            invokeHandler.BeginInvoke(() => AddError(signalType, frequency, error));
        }

        private void AddMeasurement(SignalType signalType, int frequency, double measured, double theoreticalMax, double difference, double damping)
        {
            measurements.Add(new MeasurementEntry(signalType, frequency, measured, theoreticalMax, difference, damping));
        }

        private void AddError(SignalType signalType, int frequency, int error)
        {
            errors.Add(new Tuple<SignalType, int, int>(signalType, frequency, error));
            ErrorOccured(signalType, frequency, error);
        }
        #endregion

        #region EndMeasurement

        /// <summary>
        /// CanStore requires both a zero error code and an empty error list. Progress jumps to 1 on
        /// success and falls back to 0 otherwise.
        /// </summary>
        private void OnEndMeasurement(int errorCode)
        {
            MeasurementEnded(errorCode);
            CanStart = true;
            // Queued behind any pending error entries, so the error list is complete when checked.
            invokeHandler.BeginInvoke(() =>
            {
                CanStore = errorCode == 0 && errors.IsNullOrEmpty();
                Progress = CanStore ? 1 : 0;
            });
        }
        #endregion

        #endregion

        #region PropertyChanged

        [Annotations.NotifyPropertyChangedInvocator]
        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #endregion

        #region interface members

        public event PropertyChangedEventHandler PropertyChanged = (_, __) => { };
        #endregion
    }


    public sealed class FreeFieldAdjustmentValues
    {
        /// <summary>
        /// FindMeasurementDamping subtracts this level from each theoretical maximum.
        /// </summary>
        private const int CalibrationLevel = 70;
        /// <summary>
        /// The stored speech level is the 1000 Hz pure-tone level minus this value; for example,
        /// 105 becomes 95.
        /// </summary>
        private const int SpeechPureToneDifference = 10;
        private readonly IAudiometerStandard audiometerStandard;
        private readonly ICalibrationValues calibrationValues;
        /// <summary>
        /// Theoretical maxima for the current output, ordered as pure tones per frequency, then
        /// narrowband per frequency, then speech noise and noise. The array is empty when no output
        /// is set.
        /// </summary>
        private ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo[] calibrationTheoreticalMax = new ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo[0];
        private TransducerType transducerType;
        private OutputTransducer audiometerOutput;

        public FreeFieldAdjustmentValues(IAudiometerStandard audiometerStandard, ICalibrationValues calibrationValues, MaxLevelsChangeObserver maxLevelsChangeObserver)
        {
            this.audiometerStandard = audiometerStandard;
            this.calibrationValues = calibrationValues;
            // Reloads for the last output whenever the maximum levels change, so later comparisons
            // follow the new limits.
            maxLevelsChangeObserver.Changed += () => LoadReferenceCalibration(audiometerOutput);
        }

        public CalibrationInfo[] CalibrationInfos { get; private set; }

        #region public members

        /// <summary>
        /// Must run before Frequencies, GetTheoreticalMax or GetMaxSpl are used, since
        /// CalibrationInfos stays null until this method runs.
        /// </summary>
        public void LoadReferenceCalibration(OutputTransducer output)
        {
            audiometerOutput = output;
            transducerType = calibrationValues.FreeFieldSetup.TransducerType;

            CalibrationInfos = audiometerStandard.GetCalibrationInfo(transducerType, FreeFieldMode.On, calibrationValues.GetFreeFieldAngle(output)).ToArray();

            if (output == OutputTransducer.NotSet)
            {
                calibrationTheoreticalMax = new ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo[0];
            }
            else
            {
                // Builds one entry per measured signal, matching the 2 × frequencies + 2 count in
                // TotalMeasurements; speech noise and noise use frequency 0.
                calibrationTheoreticalMax = Frequencies.Select(frequency => GetTheoreticalMaxInfo(SignalType.PureTone, frequency))
                    .Concat(Frequencies.Select(frequency => GetTheoreticalMaxInfo(SignalType.Narrowband, frequency)))
                    .Append(GetTheoreticalMaxInfo(SignalType.SpeechNoise)).Append(GetTheoreticalMaxInfo(SignalType.Noise)).ToArray();
            }
        }

        public IEnumerable<int> Frequencies
        {
            // The pure-tone entries of the standard define the frequency list, which is used for
            // both pure tone and narrowband.
            get { return CalibrationInfos.Where(info => info.Signal == SignalType.PureTone).Select(info => info.Frequency); }
        }

        public double GetTheoreticalMax(SignalType signalType, int frequency)
        {
            // SingleOrDefault throws if several entries share the same signal and frequency.
            return calibrationTheoreticalMax.Where(info => info.SignalType == signalType && info.Frequency == frequency).SingleOrDefault().Level;
        }

        public double GetMaxSpl(SignalType signalType, int frequency)
        {
            return CalibrationInfos.Where(info => info.Signal == signalType).SingleOrDefault(info => info.Frequency == frequency).MaxLevelSPL;
        }
        public ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer HitRemOutput
        {
            get
            {

                // The TD06Tdh39 transducer type selects the TD6 variant of each hardware output.
                var dualGainTd = transducerType == TransducerType.TD06Tdh39;

                switch (audiometerOutput)
                {
                    case OutputTransducer.FreeField1:
                        return dualGainTd
                            ? ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField1TD6
                            : ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField1;
                    case OutputTransducer.FreeField2:
                        return dualGainTd
                            ? ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField2TD6
                            : ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField2;
                    case OutputTransducer.FreeField3:
                        return dualGainTd
                            ? ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField3TD6
                            : ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField3;
                    case OutputTransducer.FreeField4:
                        return dualGainTd
                            ? ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField4TD6
                            : ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField4;
                    case OutputTransducer.FreeField5:
                        return dualGainTd
                            ? ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField5TD6
                            : ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField5;
                    case OutputTransducer.FreeField6:
                        return dualGainTd
                            ? ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField6TD6
                            : ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.FreeField6;

                    // Any other output, including NotSet, maps to the hardware NotSet.
                    default:
                        return ZALNERO.Common.GeneralHardware.HitRem.OutputTransducer.NotSet;
                }
            }
        }

        /// <summary>
        /// Counts pure tone and narrowband for each frequency, plus speech noise and noise; 11
        /// frequencies give 24.
        /// </summary>
        public double TotalMeasurements { get { return 2 * Frequencies.Count() + 2; } }

        #endregion

        #region private members

        private ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo GetTheoreticalMaxInfo(SignalType signalType, int frequency)
        {
            return new ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo(signalType, frequency, calibrationValues.GetCalibrationValue(audiometerOutput, signalType, frequency, FilterType.Unweighted));
        }

        private ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo GetTheoreticalMaxInfo(SignalType signalType)
        {
            return new ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo(signalType, 0, calibrationValues.GetCalibrationValue(audiometerOutput, signalType, 0, FilterType.Unweighted));
        }

        /// <summary>
        /// Returns the theoretical maximum minus 70; for example, a maximum of 110 gives 40.
        /// </summary>
        public double FindMeasurementDamping(SignalType signalType, int frequency)
        {
            return GetTheoreticalMax(signalType, frequency) - CalibrationLevel;
        }

        /// <summary>
        /// Writes each level for the current output, then derives the speech level from the 1000 Hz
        /// pure tone. Single throws if that entry is missing or repeated, and by then the other
        /// levels have already been written.
        /// </summary>
        public void Store(IEnumerable<ZALNERO.Common.GeneralHardware.Audiometer.LevelInfo> levelInfos)
        {
            var array = levelInfos.AsArray();
            foreach (var t in array)
                SetCalibrationLevel(t.SignalType, t.Frequency, t.Level);

            var value = array.Single(info => info.Frequency == 1000 && info.SignalType == SignalType.PureTone).Level;
            SetCalibrationLevel(SignalType.Speech, 0, value - SpeechPureToneDifference);
        }

        private void SetCalibrationLevel(SignalType signalType, int frequency, double theoreticalMax)
        {
            // Looks up the stored element for this output, signal and frequency with unweighted
            // filtering, then overwrites its value.
            var calibrationValue = calibrationValues.GetCalibrationElement(audiometerOutput, signalType, frequency, FilterType.Unweighted);
            calibrationValues.SetCalibrationValue(calibrationValue, theoreticalMax);
        }
        #endregion
    }
}
