/*
 * Turns audiometer adapter events into display state for a two-sided bar: frequency, per-side
 * level strings, brushes, units and active, masked and presenting flags. Each adapter event writes
 * private fields and raises change notifications for the derived properties that read them. The
 * getters compute everything on demand from those fields, IsEnabled and the adapter's
 * ShowEarSidesInterchanged flag, which maps ears onto the left-hand and right-hand sides. In the
 * other direction, the class listens to its own PropertyChanged and sends tone signal type and
 * masking type choices to the adapter. It detaches that listener while applying a signal type that
 * came from the adapter.
 */
using System;
using System.Linq;
using System.Windows.Media;
using DRATELIO.AudiometryControlLib.Interfaces;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    public class AudiometerBarViewModel : GuiItemViewModel
    {
        private EarSide m_presentingEarSide;
        private int m_frequency;
        private double m_hearingLevel;
        private double m_maskingLevel;
        /// <summary>
        /// True only when exactly one of the adapter's two presentation flags is set.
        /// </summary>
        private bool m_presenting;
        private ToneSignalTypeEnum m_lhsToneSignalType;
        private ToneSignalTypeEnum m_rhsToneSignalType;
        private InputTypesEnum m_maskingType;
        /// <summary>
        /// Taken from IsMasking() of the last masking type reported by the adapter. It decides
        /// whether the masked side shows the masking level or "--".
        /// </summary>
        private bool m_isMaskingActive;

        /// <summary>
        /// Shown instead of a value while disconnected, or on a side that has nothing to show.
        /// </summary>
        private const string m_noValueString = "--";


        #region Properties

        #region Audiometer   

        private IAudiometerAdapter AudiometerAdapter { get; }
        /// <summary>
        /// Read on every call by all Lhs/Rhs getters. When false, the right ear's state appears on
        /// the left-hand side and the left ear's on the right-hand side.
        /// </summary>
        private bool ShowEarSidesInterchanged => AudiometerAdapter.ShowEarSidesInterchanged;

        /// <summary>
        /// Frequency of the active tone
        /// </summary>
        public string DisplayedFrequency => IsEnabled ? m_frequency.ToString() : m_noValueString;

        /// <summary>
        /// Level of the active tone or masking noise for the left-hand side
        /// </summary>
        public string LhsLevel
        {
            // Precedence: the side carrying the tone shows the hearing level. Otherwise the masked
            // side shows the masking level, but only while masking is on. Everything else shows
            // "--". Example: left ear presenting, no interchange, a masking type with IsMasking()
            // true and level 40 gives LhsLevel "40", while RhsLevel shows the hearing level.
            get
            {
                if (IsLhsActive)
                {
                    // The interpolation formats the double with the current culture, so 42.5 can
                    // appear as "42,5".
                    return $"{m_hearingLevel}";
                }
                if (m_isMaskingActive)
                {
                    if (IsLhsMaskingActive)
                    {
                        return $"{m_maskingLevel}";
                    }
                    return m_noValueString;
                }
                return m_noValueString;
            }
        }

        /// <summary>
        /// Level of the active tone or masking noise for the right-hand side
        /// </summary>
        public string RhsLevel
        {
            // Mirrors LhsLevel with the sides swapped.
            get
            {
                if (IsRhsActive)
                {
                    return $"{m_hearingLevel}";
                }
                if (m_isMaskingActive)
                {
                    if (IsRhsMaskingActive)
                    {
                        return $"{m_maskingLevel}";
                    }
                    return m_noValueString;
                }
                return m_noValueString;
            }
        }

        /// <summary>
        /// Strictly greater than, so a level of exactly 100 is not flagged.
        /// </summary>
        public bool IsHearingLevelVeryHigh => m_hearingLevel > 100;

        #endregion
        #region Properties specific to tone audiometry

        public ToneSignalTypeEnum LhsToneSignalType
        {
            get => m_lhsToneSignalType;
            // Ignoring an equal value keeps a repeated assignment from raising PropertyChanged.
            // Otherwise OnPropertyChanged would send the same type to the adapter again.
            set
            {
                if (value == m_lhsToneSignalType)
                    return;
                m_lhsToneSignalType = value;
                OnPropertyChanged(nameof(LhsToneSignalType));
            }
        }

        public ToneSignalTypeEnum RhsToneSignalType
        {
            get => m_rhsToneSignalType;
            set
            {
                if (value == m_rhsToneSignalType)
                    return;
                m_rhsToneSignalType = value;
                OnPropertyChanged(nameof(RhsToneSignalType));
            }
        }

        /// <summary>
        /// A real change raises PropertyChanged, which OnPropertyChanged forwards to
        /// SetMaskingType. This also happens when the value came from the adapter's own
        /// MaskingTypeChanged event, unless it equals the current one.
        /// </summary>
        public InputTypesEnum MaskingType
        {
            get => m_maskingType;
            set
            {
                if (value != m_maskingType)
                {
                    m_maskingType = value;
                    OnPropertyChanged(nameof(MaskingType));
                }
            }
        }

        /// <summary>
        /// Copied once from the capabilities in the constructor.
        /// </summary>
        public ToneSignalTypeEnum[] ToneSignalTypes { get; }
        /// <summary>
        /// A fixed two-entry list; it does not depend on the capabilities.
        /// </summary>
        public InputTypesEnum[] MaskingTypes { get; } = { InputTypesEnum.Undefined, InputTypesEnum.WhiteNoise };

        #endregion
        #region Localization

        public string LocalizedHertz => LanguageReader.Instance.GetString(StringIDEnum.Sh_FreqUnit_Herz);

        /// <summary>
        /// The hearing level unit for the left-hand side, e.g. [dB HL]. Only valid while tone signal is active!
        /// </summary>
        public string LocalizedLhsUnit => IsLhsMaskingActive
            ? LanguageReader.Instance.GetString(StringIDEnum.Sh_LevelUnit_dB_FR)
            : LanguageReader.Instance.GetString(StringIDEnum.Sh_LevelUnit_dB_HL);

        /// <summary>
        /// The hearing level unit for the right-hand side, e.g. [dB HL]. Only valid while tone signal is active!
        /// </summary>
        public string LocalizedRhsUnit => IsRhsMaskingActive
            ? LanguageReader.Instance.GetString(StringIDEnum.Sh_LevelUnit_dB_FR)
            : LanguageReader.Instance.GetString(StringIDEnum.Sh_LevelUnit_dB_HL);

        #endregion

        /// <summary>
        /// Black while disconnected; otherwise ShowEarSidesInterchanged chooses between the two
        /// ear-side brushes.
        /// </summary>
        public Brush LhsBrush => IsEnabled
            ? (ShowEarSidesInterchanged ? EarSideBrushes.Left : EarSideBrushes.Right)
            : Brushes.Black;

        public Brush RhsBrush => IsEnabled
            ? (ShowEarSidesInterchanged ? EarSideBrushes.Right : EarSideBrushes.Left)
            : Brushes.Black;

        /// <summary>
        /// True when connected and this side carries the tone: the right ear normally, the left ear
        /// when interchanged, and always under binaural presentation. It depends on the selected
        /// ear, not on whether the tone is playing. Example: EarSide.LeftEar with interchange on
        /// gives IsLhsActive true and IsRhsActive false.
        /// </summary>
        public bool IsLhsActive => IsEnabled &&
                                   (m_presentingEarSide == EarSide.RightEar && !ShowEarSidesInterchanged ||
                                    m_presentingEarSide == EarSide.LeftEar && ShowEarSidesInterchanged ||
                                    m_presentingEarSide == EarSide.BinauralPresentation);

        public bool IsRhsActive => IsEnabled &&
                                   (m_presentingEarSide == EarSide.LeftEar && !ShowEarSidesInterchanged ||
                                    m_presentingEarSide == EarSide.RightEar && ShowEarSidesInterchanged ||
                                    m_presentingEarSide == EarSide.BinauralPresentation);

        /// <summary>
        /// The masked side is the side opposite the active one, so the right-hand masking flag
        /// follows IsLhsActive. Binaural presentation has no masked side. Both flags are false
        /// while disconnected, because both active flags are.
        /// </summary>
        public bool IsRhsMaskingActive => m_presentingEarSide != EarSide.BinauralPresentation && IsLhsActive;
        public bool IsLhsMaskingActive => m_presentingEarSide != EarSide.BinauralPresentation && IsRhsActive;

        /// <summary>
        /// A side is lit when the tone plays on it, or when it is the masked side and masking is
        /// on.
        /// </summary>
        public bool IsLhsPresenting => (m_presenting && IsLhsActive) || (IsLhsMaskingActive && m_isMaskingActive);
        public bool IsRhsPresenting => (m_presenting && IsRhsActive) || (IsRhsMaskingActive && m_isMaskingActive);

        #endregion

        public AudiometerBarViewModel(IAudiometerAdapter audiometerAdapter, IAudiometerCapabilities audiometerCapabilities)
        {
            if (AudiometerAdapter != null)
            {
                throw new InvalidOperationException("Audiometer adapter can only be attached once!");
            }

            // A null adapter throws before any event is attached. A null audiometerCapabilities
            // throws a NullReferenceException at the next step.
            AudiometerAdapter = audiometerAdapter ?? throw new ArgumentNullException();
            IsVisible = true;

            // ToArray takes a snapshot, so later changes to the capabilities' sequence are not
            // seen.
            ToneSignalTypes = audiometerCapabilities.SupportedToneSignalTypes.ToArray();

            // Listening to its own notifications is how user selections reach the adapter.
            PropertyChanged += OnPropertyChanged;

            AudiometerAdapter.ConnectionChanged += OnAudiometerAdapterConnectionChanged;
            AudiometerAdapter.ToneChanged += OnAudiometerAdapterToneChanged;
            AudiometerAdapter.PresentationChanged += OnAudiometerAdapterPresentationChanged;
            AudiometerAdapter.EarSideChanged += OnAudiometerAdapterEarSideChanged;
            AudiometerAdapter.ToneSignalTypeChanged += OnAudiometerAdapterToneSignalTypeChanged;
            AudiometerAdapter.MaskingTypeChanged += OnAudiometerMaskingTypeChanged;
            AudiometerAdapter.MaskingLevelChanged += OnAudiometerMaskingLevelChanged;
        }

        /// <summary>
        /// Only the masked side's level string reads the masking state, so only that side is
        /// re-announced. Under binaural presentation, or while disconnected, neither side is.
        /// </summary>
        private void RefreshMaskingLevel()
        {
            if (IsRhsMaskingActive)
            {
                OnPropertyChanged(nameof(RhsLevel));
            }
            else if (IsLhsMaskingActive)
            {
                OnPropertyChanged(nameof(LhsLevel));
            }
        }

        /// <summary>
        /// Re-announces the presenting flag of the side opposite the active one, because that flag
        /// depends on m_isMaskingActive.
        /// </summary>
        private void RefreshMaskingIndicator()
        {
            if (IsLhsActive)
            {
                OnPropertyChanged(nameof(IsRhsPresenting));
            }
            else if (IsRhsActive)
            {
                OnPropertyChanged(nameof(IsLhsPresenting));
            }
        }

        /// <summary>
        /// m_isMaskingActive is set first because the refreshes below read it. Assigning
        /// MaskingType also sends the type back to the adapter unless it is unchanged.
        /// </summary>
        private void OnAudiometerMaskingTypeChanged(object sender, InputTypesEnum maskingType)
        {
            m_isMaskingActive = maskingType.IsMasking();
            MaskingType = maskingType;
            RefreshMaskingLevel();
            RefreshMaskingIndicator();
        }

        /// <summary>
        /// The level is stored even while masking is off. It appears once a masking type with
        /// IsMasking() true is reported.
        /// </summary>
        private void OnAudiometerMaskingLevelChanged(object sender, double maskingLevel)
        {
            m_maskingLevel = maskingLevel;
            RefreshMaskingLevel();
        }

        /// <summary>
        /// Sends user selections to the adapter. A signal type equal to default is skipped, so when
        /// UpdateToneSignalTypes resets the inactive side to default, that reset is not sent to the
        /// device.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
            case nameof(LhsToneSignalType):
                if (LhsToneSignalType != default)
                {
                    AudiometerAdapter.SetToneSignalType(LhsToneSignalType);
                }
                break;
            case nameof(RhsToneSignalType):
                if (RhsToneSignalType != default)
                {
                    AudiometerAdapter.SetToneSignalType(RhsToneSignalType);
                }
                break;
            case nameof(MaskingType):
                AudiometerAdapter.SetMaskingType(MaskingType);
                break;
            }
        }

        /// <summary>
        /// Nearly every displayed property reads IsEnabled, so all of them are re-announced.
        /// Example: on disconnect, DisplayedFrequency becomes "--", both level strings become "--"
        /// and both brushes turn black.
        /// </summary>
        private void OnAudiometerAdapterConnectionChanged(object sender, bool connected)
        {
            IsEnabled = connected;
            OnPropertyChanged(nameof(RhsBrush));
            OnPropertyChanged(nameof(LhsBrush));
            OnPropertyChanged(nameof(DisplayedFrequency));
            OnPropertyChanged(nameof(RhsLevel));
            OnPropertyChanged(nameof(LhsLevel));
            OnPropertyChanged(nameof(IsLhsActive));
            OnPropertyChanged(nameof(IsRhsActive));
            OnPropertyChanged(nameof(IsLhsMaskingActive));
            OnPropertyChanged(nameof(IsRhsMaskingActive));
            OnPropertyChanged(nameof(IsLhsPresenting));
            OnPropertyChanged(nameof(IsRhsPresenting));
            OnPropertyChanged(nameof(LocalizedLhsUnit));
            OnPropertyChanged(nameof(LocalizedRhsUnit));
        }

        /// <summary>
        /// Frequency and level are compared separately, so each change refreshes only the
        /// properties that read it. double.Equals is an exact comparison.
        /// </summary>
        private void OnAudiometerAdapterToneChanged(object sender, (int frequency, double hearingLevel) tone)
        {
            if (m_frequency != tone.frequency)
            {
                m_frequency = tone.frequency;
                OnPropertyChanged(nameof(DisplayedFrequency));
            }

            if (!m_hearingLevel.Equals(tone.hearingLevel))
            {
                m_hearingLevel = tone.hearingLevel;
                OnPropertyChanged(nameof(LhsLevel));
                OnPropertyChanged(nameof(RhsLevel));
                OnPropertyChanged(nameof(IsHearingLevelVeryHigh));
            }
        }

        /// <summary>
        /// The active side's signal type is read before the switch so UpdateToneSignalTypes can
        /// move it to the newly active side. Example: moving from right to left ear with no
        /// interchange turns the Lhs type into the Rhs type and resets Lhs to default. The listener
        /// stays attached, so the moved type is sent to the adapter. If no side was active, the Rhs
        /// type is carried over.
        /// </summary>
        private void OnAudiometerAdapterEarSideChanged(object sender, EarSide earSide)
        {
            if (m_presentingEarSide != earSide)
            {
                var toneSignalType = IsLhsActive ? LhsToneSignalType : RhsToneSignalType;

                m_presentingEarSide = earSide;
                OnPropertyChanged(nameof(IsLhsActive));
                OnPropertyChanged(nameof(IsRhsActive));
                OnPropertyChanged(nameof(LhsLevel));
                OnPropertyChanged(nameof(RhsLevel));
                OnPropertyChanged(nameof(IsLhsPresenting));
                OnPropertyChanged(nameof(IsRhsPresenting));
                OnPropertyChanged(nameof(IsLhsMaskingActive));
                OnPropertyChanged(nameof(IsRhsMaskingActive));
                OnPropertyChanged(nameof(LocalizedLhsUnit));
                OnPropertyChanged(nameof(LocalizedRhsUnit));

                UpdateToneSignalTypes(toneSignalType);
            }
        }

        /// <summary>
        /// This is an exclusive or: (true, false) and (false, true) give true, while (true, true)
        /// and (false, false) give false.
        /// </summary>
        private void OnAudiometerAdapterPresentationChanged(object sender, (bool lhs, bool rhs) presentation)
        {
            var newPresenting = presentation.lhs && !presentation.rhs || !presentation.lhs && presentation.rhs;

            if (m_presenting != newPresenting)
            {
                m_presenting = newPresenting;
                OnPropertyChanged(nameof(IsLhsActive));
                OnPropertyChanged(nameof(IsRhsActive));
                OnPropertyChanged(nameof(IsLhsPresenting));
                OnPropertyChanged(nameof(IsRhsPresenting));
            }
        }

        /// <summary>
        /// Gives the type to the active side and default to the other. Both checks run, so under
        /// binaural presentation the second block wins and leaves Lhs at default and Rhs with the
        /// type. While disconnected, neither block runs and nothing changes.
        /// </summary>
        private void UpdateToneSignalTypes(ToneSignalTypeEnum toneSignalType)
        {
            if (IsLhsActive)
            {
                LhsToneSignalType = toneSignalType;
                RhsToneSignalType = default;
            }

            if (IsRhsActive)
            {
                LhsToneSignalType = default;
                RhsToneSignalType = toneSignalType;
            }
        }

        private void OnAudiometerAdapterToneSignalTypeChanged(object sender, ToneSignalTypeEnum toneSignalType)
        {
            // avoid setting the new ToneSignalType on the Audiometer (which would cause an endless loop)
            PropertyChanged -= OnPropertyChanged;
            // The view is still notified here; only the forwarding to the adapter is suspended.
            UpdateToneSignalTypes(toneSignalType);
            PropertyChanged += OnPropertyChanged;
        }
    }
}
