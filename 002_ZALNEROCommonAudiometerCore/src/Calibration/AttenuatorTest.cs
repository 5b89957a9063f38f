/*
 * Drives an attenuator calibration session on the audiometer hardware. The constructor looks up
 * the input, output, talkback and audiometer controls. It builds one InputAttenuator per input
 * channel, plus one for talkback when supported, and one OutputAttenuator per output channel, and
 * prepares an optional FFT measurement. Start unmutes the channels, routes them to the monitor
 * outputs and activates the per-input VU meters; Stop reverses this and parks inputs and outputs
 * Off. The FFT runs only while the test is running and some input has MeasureFft set;
 * InputAttenuator reports flag changes through UpdateFft, and results reach NewFft with
 * unrequested inputs blanked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.HitRem;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using ZALNERO.Common.HardwareControl.HitRem;
using IFftMultiInputsMeasurement = ZALNERO.Common.HardwareControl.HitRem.IFftMultiInputsMeasurement;
using OutputTransducer = ZALNERO.Common.HardwareControl.Hardware.OutputTransducer;
using MeasurementType = ZALNERO.Common.GeneralHardware.HardwareCalibration.MeasurementType;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    class AttenuatorTest : MeasurementBase, IAttenuatorTest
    {
        /// <summary>
        /// Count of entries in inputControl.Inputs, minus one when talkback is supported; it limits
        /// how many InputSignals entries SupportedSignals yields.
        /// </summary>
        private readonly int inputCount;
        private readonly IAudiometerControl audiometerControl;
        private readonly IFftMultiInputsMeasurement fftMeasurement;
        private readonly IMonitorControl monitorControl1, monitorControl2;
        private readonly ITalkBackControl talkbackControl;
        /// <summary>
        /// Records whether UpdateFft has started fftMeasurement, so start and stop are issued only
        /// on a change; Stop clears it.
        /// </summary>
        private bool fftActive;

        /// <summary>
        /// Only its length is used: for inputCount and for the two-channel check in the
        /// constructor.
        /// </summary>
        private readonly MicrophoneInput[] inputOrder;
        private readonly OutputTransducer[] outputOrder;
        private readonly OutputAttenuator[] outputs;

        /// <summary>
        /// Shared map between MicrophoneInput and DirectInputTransducer built from the enum values;
        /// it translates the input control's current and supported inputs.
        /// </summary>
        private static readonly DualConverter<MicrophoneInput, DirectInputTransducer> inputConverter = DualConverter<MicrophoneInput, DirectInputTransducer>.AutoCreateFromEnumValues();

        public override Type GetInterfaceType
        {
            get { return typeof(IAttenuatorTest); }
        }

        protected override MeasurementType MeasurementType
        {
            get { return MeasurementType.DampSig; }
        }

        /// <summary>
        /// Output attenuators subscribe to pulse changes before the try, so the failure path's Stop
        /// can unsubscribe them. Any failure clears running, undoes the setup through Stop and
        /// rethrows.
        /// </summary>
        public override void Start()
        {
            outputs.ForEach(attenuator => attenuator.Start());
            try
            {
                base.Start();

                // Monitor and talkback levels are zeroed before channels are routed and talkback
                // sound is switched on, so nothing is heard until MonitorLevel or TalkBackLevel is
                // raised.
                monitorControl1.Level = 0;
                if (monitorControl2 != null)
                {
                    monitorControl2.Level = 0;
                }
                if (talkbackControl.Supported)
                {
                    talkbackControl.Level = 0;
                }

                for (int i = 0; i < this.audiometerControl.NumberOfAudiometerChannels; i++)
                {
                    this.audiometerControl[i].ToneSwitch.Mute = false;
                    // With two monitors, even channels go to the first and odd channels to the
                    // second, e.g. channels 0 and 2 to monitorControl1 and 1 and 3 to
                    // monitorControl2; with one monitor every channel goes to monitorControl1.
                    if ((monitorControl2 == null) || ((i % 2) == 0))
                    {
                        monitorControl1[i] = true;
                    }
                    else
                    {
                        monitorControl2[i] = true;
                    }
                }

                Inputs.OfType<InputAttenuator>().ForEach(attenuator => attenuator.Start());
                if (talkbackControl.Supported)
                {
                    talkbackControl.SoundOn = true;
                }
                // Runs after the input attenuators have started and only starts the FFT if some
                // input already has MeasureFft set.
                UpdateFft();
                RunningChanged(true);

            }
            catch (Exception)
            {
                // Cleared before Stop, so Stop reads wasRunning as false and leaves the output
                // transducers and tone switches unchanged.
                running = false;
                Stop();
                throw;
            }
        }

        public override void Stop()
        {

            // Read before base.Stop; output transducers are switched Off and tone switches
            // released only when the test was running on entry.
            var wasRunning = running;
            base.Stop();

            for (int i = 0; i < this.audiometerControl.NumberOfAudiometerChannels; i++)
            {
                audiometerControl[i].ToneSwitch.Mute = true;
                monitorControl1[i] = false;
                if (monitorControl2 != null)
                {
                    monitorControl2[i] = false;
                }
            }
            monitorControl1.On = false;
            monitorControl1.Level = 0;

            if (monitorControl2 != null)
            {
                monitorControl2.On = false;
                monitorControl2.Level = 0;
            }

            // Each InputAttenuator.Stop first restores that input's default, and then Input is
            // forced to Off.
            foreach (var inputAttenuator in Inputs.OfType<InputAttenuator>())
            {
                inputAttenuator.Stop();
                inputAttenuator.Input = DirectInputTransducer.Off;
            }

            // Runs after the input loop, so the talkback input, which that loop just set Off, ends
            // on Microphone1.
            if (talkbackControl.Supported)
            {
                talkbackControl.Level = 0;
                talkbackControl.SoundOn = false;
                talkbackControl.Input = MicrophoneInput.Microphone1;
            }

            if (wasRunning)
            {
                foreach (var outputAttenuator in Outputs.OfType<OutputAttenuator>())
                {
                    outputAttenuator.Output = DirectOutputTransducer.Off;
                    outputAttenuator.ToneSwitch = false;
                }
            }

            outputs.ForEach(attenuator => attenuator.Stop());
            RunningChanged(false);

            if (fftMeasurement != null)
            {
                fftMeasurement.Stop();
            }

            fftActive = false;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively; any other name gives false.
        /// </summary>
        public override bool GetFeatureSupported(string name)
        {
            switch (name)
            {
                case "FFT":
                    return (fftMeasurement != null);

                case "Full TalkBack InputControl":
                    return audiometerControl.TalkBack.Supported;

                case "MonitorOutput":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Six generated signals, then the first inputCount microphone entries of
        /// OutputAttenuator.InputSignals. For example, three entries in inputControl.Inputs with
        /// talkback supported give inputCount 2, which adds MicrophoneInput1 and MicrophoneInput2.
        /// </summary>
        public IEnumerable<TestSignal> SupportedSignals
        {
            get
            {
                yield return TestSignal.PureTone;
                yield return TestSignal.WarbledTone;
                yield return TestSignal.ModulatedTone;
                yield return TestSignal.Narrowband;
                yield return TestSignal.Noise;
                yield return TestSignal.Speech;
                foreach (var signal in OutputAttenuator.InputSignals.Take(inputCount))
                {
                    yield return signal;
                }
            }
        }

        public DirectInputTransducer[] SupportedInputs { get; private set; }
        public DirectOutputTransducer[] SupportedOutputs { get; private set; }

        public IInputAttenuator[] Inputs { get; private set; }
        public IOutputAttenuator[] Outputs { get; private set; }

        /// <summary>
        /// The getter reads only the first monitor. The setter applies one level to both monitors
        /// and switches each on for any non-zero value and off for 0.
        /// </summary>
        public double MonitorLevel
        {
            get { return monitorControl1.Level; }
            set
            {
                monitorControl1.On = (value != 0);
                monitorControl1.Level = value;
                if (monitorControl2 != null)
                {
                    monitorControl2.On = (value != 0);
                    monitorControl2.Level = value;
                }
            }
        }

        public double TalkBackLevel
        {
            get { return talkbackControl.Level; }
            set { talkbackControl.Level = value; }
        }

        public IMonitorOutput MonitorOutput { get; private set; }
        public IMonitorOutput AssistantMonitorOutput { get; private set; }


        public double FftFrequencyStep
        {
            get
            {
                return fftMeasurement != null ? fftMeasurement.FrequencyStep : 0;
            }
        }

        /// <summary>
        /// Fixed at 512 and not read from fftMeasurement.
        /// </summary>
        public int FftPoints
        {
            get
            {
                return 512;
            }
        }

        public bool FftActive
        {
            get
            {
                return fftMeasurement != null ? fftActive : false;
            }
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event FftMultiInputsMeasurementDelegate NewFft = measuredLevels => { };

        /// <summary>
        /// Matches the FFT to the inputs' MeasureFft flags; Start and every MeasureFft set call it.
        /// It does nothing when the test is not running, when there is no FFT, or when the wanted
        /// state already equals fftActive.
        /// </summary>
        internal void UpdateFft()
        {
            if (!running || (fftMeasurement == null))
            {
                return;
            }

            var wantFft = Inputs.OfType<InputAttenuator>().Any(attenuator => attenuator.MeasureFft);

            if (fftActive == wantFft)
            {
                return;
            }

            if (wantFft)
            {
                // When the FFT starts, every measure input's calibration is reset to no
                // correction. Corrections sent earlier by InputAttenuator.Damping are dropped
                // until Damping is set again.
                fftMeasurement.MeasureInputControls.ForEach(measureInputControl=>measureInputControl.SendCalibration(CorrectionCurve.NoCorrection));
                fftMeasurement.Start();
            }
            else
            {
                fftMeasurement.Stop();
            }

            fftActive = wantFft;
        }

        /// <summary>
        /// Returns null when the hardware has no measurement control or cannot create an FFT
        /// measurement; the rest of the class treats null as FFT unsupported. Reference output and
        /// input are channel 0, and measure input i is bound to input channel i, so
        /// MeasureInputControls needs at least as many entries as there are inputs.
        /// </summary>
        private IFftMultiInputsMeasurement SetupFft(IHardwareControl hardwareControl, IInputControl inputControl, IOutputControl outputControl)
        {
            var measurementControl = hardwareControl.GetControlInterface<IMeasurementControl>();
            if (measurementControl == null)
            {
                return null;
            }

            var fftMeasurement = measurementControl.CreateMeasurement<IFftMultiInputsMeasurement>();
            if (fftMeasurement == null)
            {
                return null;
            }

            var referenceControl = fftMeasurement.ReferenceControl;
            referenceControl.ManualReferenceValue = 12000;
            referenceControl.ReferenceMethod = ReferenceMethod.Manual;
            referenceControl.Output = outputControl[0];
            // Results arrive through OnNewMeasurement, which blanks unrequested inputs before
            // raising NewFft.
            fftMeasurement.NewMeasurement = OnNewMeasurement;
            fftMeasurement.CalibrationMode = true;
            fftMeasurement.Continuous = true;
            fftMeasurement.AverageCount = 50;
            fftMeasurement.ReadOutTime = 60;
            fftMeasurement.AverageTime = 100;
            fftMeasurement.AverageCycles = 5;
            fftMeasurement.ReadOutTime = 40;
            fftMeasurement.FftWindow = FftWindow.BlackManNuttall;

            referenceControl.Input = inputControl[0];

            for (int i = 0; inputControl.Inputs.Count() > i; i++)
            {
                fftMeasurement.MeasureInputControls[i].Input = inputControl[i];
            }

            return fftMeasurement;
        }

        private static int GetIndex(Array array, Enum value)
        {
            var index = Array.IndexOf(array, value);
            if (index < 0)
            {
                return Convert.ToInt32(value);
            }

            return index;
        }

        private static DirectOutputTransducer ConvertOutput(OutputTransducer output)
        {
            // This will just work since OutputTransducer is a subset of DirectOutputTransducer.
            return (DirectOutputTransducer)((ValueType)output);
        }

        /// <summary>
        /// Only a missing audiometer control raises ArgumentException here. Fewer than two inputs
        /// also raises ArgumentException, and a null first monitor raises
        /// InvalidOperationException, but only after the input attenuators are built.
        /// </summary>
        public AttenuatorTest(IMeasurementLogic measurementLogic, IHardwareControl hardwareControl, CalibrationFeatures calibrationFeatures)
            : base(measurementLogic)
        {

            var inputControl = hardwareControl.GetControlInterface<IInputControl>();
            var talkbackControl = hardwareControl.GetControlInterface<ITalkBackControl>();
            var outputControl = hardwareControl.GetControlInterface<IOutputControl>();
            var audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();

            if (audiometerControl == null)
            {
                throw new ArgumentException();
            }

            this.inputOrder = inputControl.Inputs.Select(microphone => inputConverter[microphone]).ToArray();
            SupportedInputs = inputControl.SupportedInputs.Select(microphone => inputConverter[microphone]).ToArray();
            // For example, four inputs with talkback supported give 3.
            inputCount = talkbackControl.Supported ? this.inputOrder.Length - 1 : this.inputOrder.Length;
            this.outputOrder = outputControl.SupportedOutputs.ToArray();
            SupportedOutputs = this.outputOrder.Select(output => ConvertOutput(output)).ToArray();

            if (this.inputOrder.Length < 2)
            {
                throw new ArgumentException("Attenuator test needs at least two input channels.");
            }

            this.fftMeasurement = calibrationFeatures.AttenuatorTestFft ? SetupFft(hardwareControl, inputControl, outputControl) : null;
            // Input attenuators are indexed by channel number; the talkback attenuator is appended
            // last and uses the talkback control's own Index.
            Inputs = CreateMany<IInputAttenuator>(inputControl.NumberOfInputChannels, i => new InputAttenuator(this, hardwareControl, i, fftMeasurement));
            if (talkbackControl.Supported)
            {
                Inputs = Inputs.Concat(new[] { new InputAttenuator(this, hardwareControl, talkbackControl, fftMeasurement) }).ToArray();
            }

            // Both monitor slots are read; when the second is null, every monitor operation uses
            // the first alone.
            var monitorOutput1 = audiometerControl.MonitorOutputs[0];
            var monitorOutput2 = audiometerControl.MonitorOutputs[1];
            MonitorOutput = monitorOutput1;
            monitorControl1 = monitorOutput1 != null ? monitorOutput1.Monitor : null;

            AssistantMonitorOutput = monitorOutput2;
            monitorControl2 = monitorOutput2 != null ? monitorOutput2.Monitor : null;
            
            this.audiometerControl = audiometerControl;
            if (monitorControl1 == null)
            {
                throw new InvalidOperationException();
            }

            outputs = CreateMany(outputControl.NumberOfOutputChannels, i => new OutputAttenuator(hardwareControl, i));
            Outputs = outputs;
            this.talkbackControl = talkbackControl;

            // Talkback sound stays off until Start.
            if (talkbackControl.Supported)
            {
                talkbackControl.SoundOn = false;
            }
        }

        internal event Action<bool> RunningChanged = running => { };

        /// <summary>
        /// Rows are matched to inputs by their Index. Rows of inputs without MeasureFft are
        /// populated with NaN before NewFft is raised, so subscribers get numbers only for
        /// requested inputs; the talkback attenuator's row is chosen by the talkback control's
        /// Index.
        /// </summary>
        private void OnNewMeasurement(double[][] measuredLevels)
        {
            foreach (var measurements in Inputs.OfType<InputAttenuator>().Where(inputAttenuator => !inputAttenuator.MeasureFft).Select(inputAttenuator => measuredLevels[inputAttenuator.Index]))
            {
                measurements.Populate(double.NaN);
            }

            NewFft(measuredLevels);
        }
    }
}
