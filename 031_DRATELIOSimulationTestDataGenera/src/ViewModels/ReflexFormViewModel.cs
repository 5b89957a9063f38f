/*
 * Edits one acoustic reflex measurement backed by a Reflex model, which most properties read and
 * write directly while raising change notifications. Level is either a single fixed value or a
 * MinLevel to MaxLevel range. Marker splits a fixed total of 1500 into on and off durations, and
 * IsPass and Status are two views of the same pass/refer result. LoadModel swaps in a stored model
 * and rebuilds the fixed-level flag from it. The two Synchronize methods copy settings from
 * another form without notifications, and GenerateCurve fills the axis arrays only while the form
 * is enabled.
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
    public class ReflexFormViewModel : FormViewModel
    {
        /// <summary>
        /// The TableModeView setter already applies Sensitivity 0.01 and Marker 7, and both are set
        /// again here. HasFixLevel = true runs last, so Level, StartLevel and EndLevel all start at
        /// 90.
        /// </summary>
        public ReflexFormViewModel(DeviceTypeViewModel deviceTypeViewModel, EarSide earSide, ReflexMode mode, StimulusType stimulusType, bool tableModeView, int frequency = 226)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            EarSide = earSide;
            ReflexMode = mode;
            StimulusType = stimulusType;
            Frequency = frequency;
            TableModeView = tableModeView;

            Sensitivity = 0.01;
            Marker = 7;
            Model.NumberOfPoints = m_numberOfPoints;
            HasFixLevel = true;
            FormIsEnabled = true;
        }
        internal Reflex Model { get; private set; } = new Reflex();

        private bool m_hasFixLevel;
        /// <summary>
        /// The field is stored first so Level and UpdateLevel see the new mode. Switching on sets
        /// Level to 90, which also copies 90 into StartLevel and EndLevel. Switching off sets the
        /// range to 70 to 100; each of those writes calls UpdateLevel, which leaves Level at 70.
        /// </summary>
        public bool HasFixLevel
        {
            get => m_hasFixLevel;
            set
            {
                m_hasFixLevel = value;
                OnPropertyChanged();
                if (HasFixLevel)
                {
                    Level = 90;
                }
                else
                {
                    MinLevel = 70;
                    MaxLevel = 100;
                }
            }
        }

        public double MaxLevel
        {
            get => Model.EndLevel;
            set
            {
                Model.EndLevel = value;
                OnPropertyChanged();
                UpdateLevel();
            }
        }

        public double MinLevel
        {
            get => Model.StartLevel;
            set
            {
                Model.StartLevel = value;
                OnPropertyChanged();
                UpdateLevel();
            }
        }

        public sealed override EarSide EarSide
        {
            get => Model.EarSide;
            set
            {
                Model.EarSide = value;
                OnPropertyChanged();
            }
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

        public bool IsViewReversed
        {
            get => Model.IsReversed;
            set
            {
                Model.IsReversed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// In fixed mode a level write also sets both range ends, so start, end and level stay
        /// equal; in range mode only Level changes.
        /// </summary>
        public double Level
        {
            get => Model.Level;
            set
            {
                Model.Level = value;
                if (HasFixLevel)
                {
                    Model.EndLevel = value;
                    Model.StartLevel = value;
                }
                OnPropertyChanged();
            }
        }

        public string LocalizedCheckBoxTitle => $"{ReflexMode} {LocalizedFrequency}";
        public string LocalizedFrequency => Model.StimulusType == StimulusType.TonePure
            ? $"{Model.Frequency} {LanguageReader.Instance.GetString(StringIDEnum.TSID_HERTZ_NO_UNITS)}"
            : Model.StimulusType.ToString();

        public bool HasMarkerSupport => IstouchTymp;
        /// <summary>
        /// The model keeps the on-time as 100 times the marker, and the rest of the 1500 total
        /// becomes off-time. Marker 7 gives OnDuration 700 and OffDuration 800, and reading back
        /// divides 700 by 100 to give 7. Writes are ignored on devices without marker support.
        /// </summary>
        public int Marker
        {
            get => Model.OnDuration / 100;
            set
            {
                if (!HasMarkerSupport) return;

                Model.OnDuration = 100 * value;
                Model.OffDuration = m_totalDuration - Model.OnDuration;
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

        private bool m_isStatusSwitchActive;
        public bool IsStatusSwitchActive
        {
            // Reports active only while the form is also selected, whatever value was stored.
            get => m_isStatusSwitchActive && IsSelected;
            set
            {
                m_isStatusSwitchActive = value;
                OnPropertyChanged();
                // Turning the switch off clears the result, which also refreshes IsPass to null.
                if (!value) Status = null;
            }
        }

        public bool? IsPass
        {
            get
            {
                // PASS maps to true and REFER to false; a null or any other status maps to null.
                // The setter maps the same way in reverse.
                switch (Status)
                {
                    case MeasurementStatus.PASS:
                        return true;
                    case MeasurementStatus.REFER:
                        return false;
                }

                return null;
            }
            set
            {
                if (value == true)
                {
                    Status = MeasurementStatus.PASS;
                }
                else if (value == false)
                {
                    Status = MeasurementStatus.REFER;
                }
                else
                {
                    Status = null;
                }
                OnPropertyChanged();
            }
        }

        public MeasurementStatus? Status
        {
            get => Model.Status;
            set
            {
                Model.Status = value;
                // Only IsPass is announced here; Status itself raises no notification.
                OnPropertyChanged(nameof(IsPass));
            }
        }

        public double Sensitivity
        {
            get => Model.Sensitivity;
            set
            {
                Model.Sensitivity = value;
                OnPropertyChanged();
            }
        }

        public override bool? ShowEarSidesInterchanged
        {
            get => Model.ShowEarSidesInterchanged;
            set => Model.ShowEarSidesInterchanged = value;
        }

        public StimulusType StimulusType
        {
            get => Model.StimulusType;
            set
            {
                Model.StimulusType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every write, including the one in the constructor, resets Sensitivity to 0.01 and Marker
        /// to 7.
        /// </summary>
        public bool TableModeView
        {
            get => Model.TableModeView;
            set
            {
                Model.TableModeView = value;
                OnPropertyChanged();
                Sensitivity = 0.01;
                Marker = 7;
            }
        }

        public string LocalizedLevelUnit => LanguageReader.Instance.GetString(StringIDEnum.TSID_UNITS_DECIBEL);

        public string LocalizedLevelTitle => LanguageReader.Instance.GetString(StringIDEnum.Common_Level);
        /// <summary>
        /// In range mode Level follows MinLevel, so a change to either range end copies the current
        /// start level into Level.
        /// </summary>
        private void UpdateLevel()
        {
            if (!HasFixLevel)
            {
                Level = MinLevel;
            }
        }

        /// <summary>
        /// The number of curve points, and the on-plus-off total that Marker divides.
        /// </summary>
        private const int m_numberOfPoints = 170;
        private const int m_totalDuration = 1500;

        /// <summary>
        /// Generates a curve based on optimized function
        /// </summary>
        public void GenerateCurve()
        {
            Model.ShowEarSidesInterchanged = ShowEarSidesInterchanged;
            // A disabled form keeps whatever axis data the model already has.
            if (!FormIsEnabled)
            {
                return;
            }
            // X values from the generator are divided by 10 when copied, so 150 becomes 15.
            Point[] ds = ReflexCurveGenerator.Curve(m_numberOfPoints);
            Model.YAxisData = new double[m_numberOfPoints];
            Model.XAxisData = new double[m_numberOfPoints];
            for (int i = 0; i < ds.Length; i++)
            {
                Point d = ds[i];
                Model.YAxisData[i] = d.Y;
                Model.XAxisData[i] = d.X / 10;
            }
        }

        public void LoadModel(Reflex reflex)
        {
            if (reflex == null)
            {
                return;
            }

            Model = reflex;
            // Written to the field rather than the property, so loading does not run the
            // HasFixLevel setter, which would overwrite the stored levels with 90 or with 70 to
            // 100.
            m_hasFixLevel = reflex.EndLevel.Equals(reflex.StartLevel);
            OnPropertyChanged(nameof(HasFixLevel));
            OnPropertyChanged(nameof(Frequency));
            OnPropertyChanged(nameof(StimulusType));
            OnPropertyChanged(nameof(ReflexMode));
            OnPropertyChanged(nameof(ShowEarSidesInterchanged));
            OnPropertyChanged(nameof(Level));
            OnPropertyChanged(nameof(MinLevel));
            OnPropertyChanged(nameof(MaxLevel));
            OnPropertyChanged(nameof(Marker));
            OnPropertyChanged(nameof(IsViewReversed));
            OnPropertyChanged(nameof(Sensitivity));
            OnPropertyChanged(nameof(TableModeView));
            OnPropertyChanged(nameof(IsSelected));
            OnPropertyChanged(nameof(EarSide));
            OnPropertyChanged(nameof(Status));
            OnPropertyChanged(nameof(IsPass));
            FormIsEnabled = true;
        }

        /// <summary>
        /// Copies the other form's values straight into Model with no notifications and no
        /// marker-support check. OffDuration is recomputed from the 1500 total the same way the
        /// Marker setter does it.
        /// </summary>
        internal void SynchronizeSharedSettings(ReflexFormViewModel viewModel)
        {
            Model.Sensitivity = viewModel.Sensitivity;
            Model.TableModeView = viewModel.TableModeView;
            Model.OnDuration = viewModel.Marker * 100;
            Model.OffDuration = m_totalDuration - Model.OnDuration;
            Model.IsReversed = viewModel.IsViewReversed;
        }
        /// <summary>
        /// Sets both range ends from the other form and Level from newLevel directly, so neither
        /// this form's HasFixLevel flag nor its fixed-level copying is applied.
        /// </summary>
        internal void SynchronizeLevelSettings(ReflexFormViewModel viewModel, double newLevel)
        {
            Model.StartLevel = viewModel.MinLevel;
            Model.EndLevel = viewModel.MaxLevel;
            Model.Level = newLevel;
        }
    }
}
