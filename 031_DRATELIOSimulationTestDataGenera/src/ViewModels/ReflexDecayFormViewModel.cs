/*
 * Edits one reflex decay measurement. Most properties read and write straight through to a
 * ReflexDecay model, raising change notifications and refreshing the matching localized text. The
 * constructor fills a fresh model with defaults, LoadModel swaps in an existing model and
 * re-announces its values, and SynchronizeSharedSettings copies shared settings from another form.
 * When the device supports markers, Marker and Duration keep each other at least 2 apart.
 * GenerateCurve fills the model's X and Y arrays from ReflexCurveGenerator using Duration and
 * Compliance.
 */
using System.Windows;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class ReflexDecayFormViewModel : FormViewModel
    {
        /// <summary>
        /// The field initializer has already created Model, so these setters write into that
        /// instance. Marker is set before Duration, and after both the pair is 18 and 20, exactly
        /// the gap of 2 the setters enforce.
        /// </summary>
        public ReflexDecayFormViewModel(DeviceTypeViewModel deviceTypeViewModel, EarSide earSide, ReflexMode mode, StimulusType stimulusType, int frequency = 226)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            EarSide = earSide;
            ReflexMode = mode;
            StimulusType = stimulusType;
            Frequency = frequency;
            
            Compliance = 0.15;
            Marker = 18;
            Duration = 20;
            Pressure = 0;
            Level = 90;
            Decay = 10;
            IsEnabled = true;
            FormIsEnabled = true;
        }

        /// <summary>
        /// Replaced wholesale by LoadModel, so the model-backed getters always reflect whichever
        /// instance is current.
        /// </summary>
        internal ReflexDecay Model { get; private set; } = new ReflexDecay();

        public bool SupportsMarker => IstouchTymp;
        public override EarSide EarSide
        {
            get => Model.EarSide;
            set
            {
                Model.EarSide = value;
                OnPropertyChanged();
            }
        }

        public override bool? ShowEarSidesInterchanged
        {
            get => Model.ShowEarSidesInterchanged;
            set => Model.ShowEarSidesInterchanged = value;
        }

        public int Frequency
        {
            get => Model.Frequency;
            set
            {
                Model.Frequency = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Pure tones show the frequency with the hertz label; any other stimulus shows its enum
        /// name instead.
        /// </summary>
        public string LocalizedFrequency => Model.StimulusType == StimulusType.TonePure
            ? $"{Model.Frequency} {LanguageReader.Instance.GetString(StringIDEnum.TSID_HERTZ_NO_UNITS)}"
            : Model.StimulusType.ToString();

        public StimulusType StimulusType
        {
            get => Model.StimulusType;
            set
            {
                Model.StimulusType = value;
                OnPropertyChanged();
            }
        }

        public ReflexMode ReflexMode
        {
            get => Model.Mode;
            set
            {
                Model.Mode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Kept in this field rather than in Model, so LoadModel and SynchronizeSharedSettings
        /// leave it unchanged; GenerateCurve reads it.
        /// </summary>
        private double m_compliance;
        public double Compliance
        {
            get => m_compliance;
            set
            {
                m_compliance = value;
                OnPropertyChanged(); 
                OnPropertyChanged(nameof(LocalizedCompliance));
            }
        }

        public string LocalizedCompliance => $"{m_compliance.GetValidatedDoubleString()} {LanguageReader.Instance.GetString(StringIDEnum.TSID_UNITS_CUBIC_CENTIMETER)}";
        public string LocalizedComplianceTitle => LanguageReader.Instance.GetString(StringIDEnum.TSID_EAR_CANAL_VOLUME);

        public double Pressure
        {
            get => Model.Pressure;
            set
            {
                Model.Pressure = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(LocalizedPressure));
            }
        }

        public string LocalizedPressure => $"{Model.Pressure.GetValidatedDoubleString()} {LanguageReader.Instance.GetString(StringIDEnum.TSID_UNITS_HECTO_PASCAL)}";
        public string LocalizedPressureTitle => LanguageReader.Instance.GetString(StringIDEnum.TSID_TYMPANO_PRESSURE);

        public double Level
        {
            get => Model.Level;
            set
            {
                Model.Level = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(LocalizedLevel));
            }
        }

        public string LocalizedLevel => $"{Model.Level.GetValidatedDoubleString()} {LanguageReader.Instance.GetString(StringIDEnum.TSID_UNITS_DECIBEL)}";
        public string LocalizedLevelTitle => LanguageReader.Instance.GetString(StringIDEnum.Common_Level);

        public int Marker
        {
            // The model keeps 1000 times the displayed marker, and the getter divides back with
            // integer division, so a model value of 18000 shows as 18.
            get => Model.Marker / 1000;
            set
            {
                // Devices without marker support ignore writes, and the model keeps its previous
                // marker.
                if (!SupportsMarker) return;

                Model.Marker = 1000 * value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(LocalizedMarker));

                // Keeps Duration at least 2 above Marker. With Duration 20, setting Marker to 19
                // leaves a gap of 1, so Duration becomes 21; Duration's own check then sees a gap
                // of 2 and stops.
                if (2 > Duration - Marker)
                {
                    Duration = Marker + 2;
                }
            }
        }

        public string LocalizedMarker => $"{Marker} {LanguageReader.Instance.GetString(StringIDEnum.TSID_SEC)}";
        public string LocalizedMarkerTitle => "Marker";

        public double Duration
        {
            get => Model.Duration;
            set
            {
                Model.Duration = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(LocalizedDuration));
                // Mirror of the Marker rule: setting Duration to 15 while Marker is 18 pushes
                // Marker to 13. With a fractional Duration of 20.5 and Marker 19, the cast
                // truncates 18.5 to 18, which leaves a gap of 2.5.
                if (!SupportsMarker) return;
                if (2 > Duration - Marker)
                {
                    Marker = (int)(Duration - 2);
                }
            }
        }

        public string LocalizedDuration =>
            $"{Model.Duration.GetValidatedDoubleString()} {LanguageReader.Instance.GetString(StringIDEnum.TSID_SEC)}";
        public string LocalizedDurationTitle => LanguageReader.Instance.GetString(StringIDEnum.Common_Time);

        public double Decay
        {
            // A null decay in the model is shown as double.MaxValue, both here and in
            // LocalizedDecay.
            get => Model.Decay ?? double.MaxValue;
            set
            {
                Model.Decay = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(LocalizedDecay));
            }
        }

        public string LocalizedDecay => $"{(Model.Decay ?? double.MaxValue).GetValidatedDoubleString()} %";
        public string LocalizedDecayTitle => LanguageReader.Instance.GetString(StringIDEnum.TSID_REFLEX);

        public bool IsViewReversed
        {
            get => Model.IsReversed;
            set
            {
                Model.IsReversed = value;
                OnPropertyChanged(nameof(IsViewReversed));
            }
        }

        public string LocalizedIsViewReversedTitle => "Reversed view";

        private bool m_selected;
		public override bool IsSelected
		{
			get => m_selected;
			set
			{
				m_selected = value;
				OnPropertyChanged();
			}
		}

        private bool m_isEnabled;
        public bool IsEnabled
        {
            get => m_isEnabled;
            set
            {
                m_isEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null argument leaves the current model in place. After the swap, each model-backed
        /// property is re-announced so bound controls re-read the new instance, and then the form
        /// is enabled.
        /// </summary>
        public void LoadModel(ReflexDecay decay)
        {
            if (decay == null)
            {
                return;
            }

            Model = decay;
            OnPropertyChanged(nameof(Frequency));
            OnPropertyChanged(nameof(StimulusType));
            OnPropertyChanged(nameof(ReflexMode));
            OnPropertyChanged(nameof(Compliance));
            OnPropertyChanged(nameof(ShowEarSidesInterchanged));
            OnPropertyChanged(nameof(Pressure));
            OnPropertyChanged(nameof(Level));
            OnPropertyChanged(nameof(Marker));
            OnPropertyChanged(nameof(Duration));
            OnPropertyChanged(nameof(Decay));
            OnPropertyChanged(nameof(IsViewReversed));
            FormIsEnabled = true;
        }

        /// <summary>
        /// Writes the other form's values straight into Model and skips the setters, so no
        /// notifications are raised and the Marker/Duration gap is not checked.
        /// </summary>
        internal void SynchronizeSharedSettings(ReflexDecayFormViewModel viewModel)
        {
            Model.Pressure = viewModel.Pressure;
            Model.Level = viewModel.Level;
            Model.Duration = viewModel.Duration;
            Model.IsReversed = viewModel.IsViewReversed;
        }

        /// <summary>
        /// Generates a curve based on optimized function
        /// </summary>
        /// <param name="isImporting">If importing we do not need to generate a curve</param>
        public void GenerateCurve(bool isImporting)
        {
            // When importing, the model's existing axis data is kept as it is.
            if (isImporting)
            {
                return;
            }

            // Asks for 450 points shaped by Duration and Compliance and splits each point into the
            // parallel X and Y arrays, replacing any earlier data.
            Point[] ds = ReflexCurveGenerator.Curve(Duration, Compliance, 450);
            Model.YAxisData = new double[450];
            Model.XAxisData = new double[450];
            for (int i = 0; i < ds.Length; i++)
            {
                Point d = ds[i];
                Model.YAxisData[i] = d.Y;
                Model.XAxisData[i] = d.X;
            }
        }
    }
}
