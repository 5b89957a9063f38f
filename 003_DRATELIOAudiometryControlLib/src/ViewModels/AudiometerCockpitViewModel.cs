/*
 * Mirrors an audiometer adapter's state for a cockpit view with two display columns, Lhs and Rhs,
 * and sends the user's tone, ear side and signal type changes back to the adapter. Displayed
 * values change only through the adapter's five change events. Commands and setters call the
 * adapter, which reports back through those events, and the handlers copy the values into fields
 * and raise PropertyChanged for every property derived from them. Which ear each column shows
 * depends on ShowEarSidesInterchanged, so the active flags, level texts and brushes all derive
 * from the presenting ear plus that flag. The signal type is held only by the active column; the
 * other holds None.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.AudiometryControlLib.Interfaces;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    public class AudiometerCockpitViewModel : GuiItemViewModel
    {
        /// <summary>
        /// Throws ArgumentNullException for a null adapter. SignalTypes is copied once here. With
        /// AudiometerController as adapter, this runs before its Reset, so the handlers attached at
        /// the end receive the reset values.
        /// </summary>
        public AudiometerCockpitViewModel(IAudiometerAdapter audiometerAdapter, IAudiometerController audiometerController)
        {
            if (AudiometerAdapter != null)
            {
                throw new InvalidOperationException("Audiometer adapter can only be attached once!");
            }

            AudiometerAdapter = audiometerAdapter ?? throw new ArgumentNullException();
            ToneChangeStrategy = new ToneChangeStrategy(AxisFactory.CreateDefaultDiagramAxes(), audiometerController);

            IsVisible = true;

            SignalTypes = AudiometerAdapter.SupportedSignalTypes.ToArray();

            AudiometerAdapter.ConnectionChanged += OnAudiometerAdapterConnectionChanged;
            AudiometerAdapter.ToneChanged += OnAudiometerAdapterToneChanged;
            AudiometerAdapter.PresentationChanged += OnAudiometerAdapterPresentationChanged;
            AudiometerAdapter.EarSideChanged += OnAudiometerAdapterEarSideChanged;
            AudiometerAdapter.SignalTypeChanged += OnAudiometerAdapterSignalTypeChanged;
        }

        private IAudiometerAdapter AudiometerAdapter { get; }

        private ToneChangeStrategy ToneChangeStrategy { get; }

        /// <summary>
        /// When false, the Lhs column shows the right ear and the Rhs column the left ear; when
        /// true, it is the other way round.
        /// </summary>
        private bool ShowEarSidesInterchanged => AudiometerAdapter.ShowEarSidesInterchanged;

        public int Frequency { get; private set; }

        /// <summary>
        /// The level is shown only in the column of the presenting ear; the other column shows
        /// "--".
        /// </summary>
        public string LhsHearingLevel => IsLhsActive ? $@"{m_hearingLevel}" : "--";

        public string RhsHearingLevel => IsRhsActive ? $@"{m_hearingLevel}" : "--";

        /// <summary>
        /// 100 gives true, 95 gives false.
        /// </summary>
        public bool IsHearingLevelVeryHigh => m_hearingLevel >= 100;

        /// <summary>
        /// Each getter builds a new command that asks ToneChangeStrategy for the neighbouring tone
        /// from the current Frequency and level. The command then hands that tone to the adapter.
        /// Frequency and level themselves change only when the adapter raises ToneChanged.
        /// </summary>
        public ICommand DecreaseFrequencyCommand => new SimpleCommand(() => AudiometerAdapter.SetTone(ToneChangeStrategy.GetLeftTone(Frequency, m_hearingLevel)));

        public ICommand IncreaseFrequencyCommand => new SimpleCommand(() => AudiometerAdapter.SetTone(ToneChangeStrategy.GetRightTone(Frequency, m_hearingLevel)));

        public ICommand DecreaseLevelCommand => new SimpleCommand(() => AudiometerAdapter.SetTone(ToneChangeStrategy.GetUpTone(Frequency, m_hearingLevel)));

        public ICommand IncreaseLevelCommand => new SimpleCommand(() => AudiometerAdapter.SetTone(ToneChangeStrategy.GetDownTone(Frequency, m_hearingLevel)));

        public ICommand SwitchEarSideCommand => new SimpleCommand(() => AudiometerAdapter.SwitchEarSide());

        public SignalTypeEnum LhsSignalType
        {
            get => m_lhsSignalType;
            // Stores the value and notifies, then passes it to the adapter unless it is None;
            // AudiometerController.SetSignalType throws for None because its mapping lacks it. The
            // adapter answers with SignalTypeChanged, which puts the type on the active column and
            // None on the other. For example, choosing Pulse here while Rhs is active ends with
            // Rhs Pulse and Lhs None.
            set
            {
                if (value == m_lhsSignalType) return;
                if (UpdateLhsSignalType(value) && ((int) m_lhsSignalType != (int) SignalTypeEnum.None))
                {
                    AudiometerAdapter.SetSignalType(m_lhsSignalType);
                }
            }
        }

        public SignalTypeEnum RhsSignalType
        {
            get => m_rhsSignalType;
            // Same steps as LhsSignalType with the columns swapped.
            set
            {
                if (value == m_rhsSignalType) return;
                if (UpdateRhsSignalType(value) && ((int) m_rhsSignalType != (int) SignalTypeEnum.None))
                {
                    AudiometerAdapter.SetSignalType(m_rhsSignalType);
                }
            }
        }

        public SignalTypeEnum[] SignalTypes { get; }

        public string LocalizedHertz => LanguageReader.Instance.GetString(StringIDEnum.Unit_Hertz);

        public string LocalizedDecibelsHearingLevel => LanguageReader.Instance.GetString(StringIDEnum.Unit_DecibelsHearingLevel);

        /// <summary>
        /// Brushes follow the ear a column shows, so with ShowEarSidesInterchanged false the Lhs
        /// column takes the right ear's brushes; all four are black while disabled.
        /// </summary>
        public Brush LhsBrush => IsEnabled ? (ShowEarSidesInterchanged ? EarSideBrushes.Left : EarSideBrushes.Right) : Brushes.Black;

        public Brush LhsHoverBrush => IsEnabled ? (ShowEarSidesInterchanged ? EarSideBrushes.LeftHover : EarSideBrushes.RightHover) : Brushes.Black;

        public Brush RhsBrush => IsEnabled ? (ShowEarSidesInterchanged ? EarSideBrushes.Right : EarSideBrushes.Left) : Brushes.Black;

        public Brush RhsHoverBrush => IsEnabled ? (ShowEarSidesInterchanged ? EarSideBrushes.RightHover : EarSideBrushes.LeftHover) : Brushes.Black;

        public bool IsLhsActive => EarSide.Left == m_presentingEarSide && ShowEarSidesInterchanged || EarSide.Right == m_presentingEarSide && !ShowEarSidesInterchanged;

        public bool IsRhsActive => EarSide.Right == m_presentingEarSide && ShowEarSidesInterchanged || EarSide.Left == m_presentingEarSide && !ShowEarSidesInterchanged;

        public bool IsLhsPresenting => m_presenting && IsLhsActive;

        public bool IsRhsPresenting => m_presenting && IsRhsActive;

        private void OnAudiometerAdapterConnectionChanged(object sender, bool connected) => IsEnabled = connected;

        /// <summary>
        /// Only changed values notify; a level change refreshes both texts and the very-high flag,
        /// which all derive from m_hearingLevel.
        /// </summary>
        private void OnAudiometerAdapterToneChanged(object sender, (int frequency, double hearingLevel) tone)
        {
            if (Frequency != tone.frequency)
            {
                Frequency = tone.frequency;
                OnPropertyChanged(nameof(Frequency));
            }

            if (m_hearingLevel != tone.hearingLevel)
            {
                m_hearingLevel = tone.hearingLevel;
                OnPropertyChanged(nameof(LhsHearingLevel));
                OnPropertyChanged(nameof(RhsHearingLevel));
                OnPropertyChanged(nameof(IsHearingLevelVeryHigh));
            }
        }

        /// <summary>
        /// The active column's signal type is read before m_presentingEarSide changes, because
        /// afterwards IsLhsActive answers for the new ear. UpdateSignalTypes then moves it: Lhs
        /// active with Sine, ear flips, Rhs becomes Sine and Lhs None.
        /// </summary>
        private void OnAudiometerAdapterEarSideChanged(object sender, EarSide earSide)
        {
            if (m_presentingEarSide != earSide)
            {
                var affectedSignalType = IsLhsActive ? m_lhsSignalType : m_rhsSignalType;

                m_presentingEarSide = earSide;
                OnPropertyChanged(nameof(IsLhsActive));
                OnPropertyChanged(nameof(IsRhsActive));
                OnPropertyChanged(nameof(LhsHearingLevel));
                OnPropertyChanged(nameof(RhsHearingLevel));
                OnPropertyChanged(nameof(IsLhsPresenting));
                OnPropertyChanged(nameof(IsRhsPresenting));

                UpdateSignalTypes(affectedSignalType);
            }
        }

        /// <summary>
        /// Presenting means exactly one flag is set: (false, true) and (true, false) give true;
        /// (true, true) and (false, false) give false.
        /// </summary>
        private void OnAudiometerAdapterPresentationChanged(object sender, (bool, bool) presentation)
        {

            var isAnyPresenting = (presentation.Item1 && !presentation.Item2) ||
                               (!presentation.Item1 && presentation.Item2);
            if (m_presenting == isAnyPresenting) return;

            m_presenting = isAnyPresenting;
            OnPropertyChanged(nameof(IsLhsActive));
            OnPropertyChanged(nameof(IsRhsActive));
            OnPropertyChanged(nameof(IsLhsPresenting));
            OnPropertyChanged(nameof(IsRhsPresenting));
        }

        /// <summary>
        /// Writes the type to the active column and None to the other; with neither column active
        /// nothing changes. These updates do not call the adapter, so no new SignalTypeChanged
        /// round trip starts.
        /// </summary>
        private void UpdateSignalTypes(SignalTypeEnum signalType)
        {
            if (IsLhsActive)
            {
                UpdateLhsSignalType(signalType);
                UpdateRhsSignalType(SignalTypeEnum.None);
            }

            if (IsRhsActive)
            {
                UpdateLhsSignalType(SignalTypeEnum.None);
                UpdateRhsSignalType(signalType);
            }
        }

        /// <summary>
        /// Returns whether the value changed; the setter calls the adapter only then.
        /// </summary>
        private bool UpdateLhsSignalType(SignalTypeEnum signalType)
        {
            if (signalType == m_lhsSignalType) return false;
            m_lhsSignalType = signalType;
            OnPropertyChanged(nameof(LhsSignalType));
            return true;
        }

        private bool UpdateRhsSignalType(SignalTypeEnum signalType)
        {
            if (signalType == m_rhsSignalType) return false;
            m_rhsSignalType = signalType;
            OnPropertyChanged(nameof(RhsSignalType));
            return true;
        }

        private void OnAudiometerAdapterSignalTypeChanged(object sender, SignalTypeEnum signalType) => UpdateSignalTypes(signalType);

        /// <summary>
        /// The brushes depend on IsEnabled, so they are refreshed whenever it changes.
        /// </summary>
        protected override void OnIsEnabledChanged()
        {
            OnPropertyChanged(nameof(LhsBrush));
            OnPropertyChanged(nameof(RhsBrush));
            OnPropertyChanged(nameof(LhsHoverBrush));
            OnPropertyChanged(nameof(RhsHoverBrush));
        }

        private EarSide m_presentingEarSide;
        private double m_hearingLevel;
        private bool m_presenting;
        private SignalTypeEnum m_lhsSignalType;
        private SignalTypeEnum m_rhsSignalType;
    }
}
