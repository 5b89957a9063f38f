using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Enums;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class SpeechSettingsFormViewModel : FormViewModel
    {
        /// <summary>
        /// The m display type
        /// </summary>
        private DisplayTypeEnum m_displayType;

        /// <summary>
        /// The m symbol set
        /// </summary>
        private AudiogramSymbolSetEnum m_symbolSet;

        /// <summary>
        /// The m bc line style
        /// </summary>
        private BCLineStyleEnum m_bcLineStyle;

        /// <summary>
        /// The m transducer
        /// </summary>
        private TransducerType m_transducer;

        /// <summary>
        /// The m signal type
        /// </summary>
        private InputTypesEnum m_signalType;

        /// <summary>
        /// The m level unit
        /// </summary>
        private LevelUnit m_levelUnit;

        /// <summary>
        /// The m ear side
        /// </summary>
        private EarSide m_earSide;

        /// <summary>
        /// The m is free field equivalent filter active
        /// </summary>
        private bool m_isFreeFieldEquivalentFilterActive;

        /// <summary>
        /// The m localized ear side
        /// </summary>
        private LocalizedEarSide m_localizedEarSide;

        /// <summary>
        /// Gets the ear sides.
        /// </summary>
        /// <value>
        /// The ear sides.
        /// </value>
        public IEnumerable<LocalizedEarSide> EarSides { get; } = new[]
        {
            new LocalizedEarSide(EarSide.None),
            new LocalizedEarSide(EarSide.BDPT),
            new LocalizedEarSide(EarSide.Left),
            new LocalizedEarSide(EarSide.Right)
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeechSettingsFormViewModel"/> class.
        /// </summary>
        /// <param name="speechType">Type of the speech.</param>
        internal SpeechSettingsFormViewModel(SpeechType speechType)
        {
            SpeechType = speechType;
        }

        /// <summary>
        /// Gets the type of the speech.
        /// </summary>
        /// <value>
        /// The type of the speech.
        /// </value>
        internal SpeechType SpeechType { get; }

        /// <summary>
        /// Gets or sets the BC line style.
        /// </summary>
        /// <value>
        /// The BC line style.
        /// </value>
        public BCLineStyleEnum BcLineStyle
        {
            get => m_bcLineStyle;
            set
            {
                m_bcLineStyle = value;
                OnPropertyChanged(nameof(BcLineStyle));
            }
        }

        /// <summary>
        /// Gets or sets the ear side.
        /// </summary>
        /// <value>
        /// The ear side.
        /// </value>
        public override EarSide EarSide
        {
            get => m_earSide;
            set
            {
                m_earSide = value;
                OnPropertyChanged(nameof(EarSide));
                OnPropertyChanged(nameof(EarSide));
            }
        }


        /// <summary>
        /// Gets or sets the localized ear side.
        /// </summary>
        /// <value>
        /// The localized ear side.
        /// </value>
        public LocalizedEarSide LocalizedEarSide
        {
            get => m_localizedEarSide;
            set
            {
                m_localizedEarSide = value;
                EarSide = LocalizedEarSide.Value;
                OnPropertyChanged(nameof(LocalizedEarSide));
                OnPropertyChanged(nameof(LocalizedEarSide));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show ear sides interchanged].
        /// </summary>
        /// <value>
        /// <c>null</c> if [show ear sides interchanged] contains no value, <c>true</c> if [show ear sides interchanged]; otherwise, <c>false</c>.
        /// </value>
        public override bool? ShowEarSidesInterchanged { get; set; }

        /// <summary>
        /// Gets or sets the display type.
        /// </summary>
        /// <value>
        /// The display type.
        /// </value>
        public DisplayTypeEnum DisplayType
        {
            get => m_displayType;
            set
            {
                m_displayType = value;
                OnPropertyChanged(nameof(DisplayType));
            }
        }

        /// <summary>
        /// Gets the display types.
        /// </summary>
        /// <value>
        /// The display types.
        /// </value>
        public IEnumerable<DisplayTypeEnum> DisplayTypes
        {
            get
            {
                yield return DisplayTypeEnum.OldDinNotation;
                yield return DisplayTypeEnum.SpeechMiddle;
            }
        }

        /// <summary>
        /// Gets or sets the symbol set.
        /// </summary>
        /// <value>
        /// The symbol set.
        /// </value>
        public AudiogramSymbolSetEnum SymbolSet
        {
            get => m_symbolSet;
            set
            {
                m_symbolSet = value;
                OnPropertyChanged(nameof(SymbolSet));
            }
        }

        /// <summary>
        /// Gets or sets the transducer.
        /// </summary>
        /// <value>
        /// The transducer.
        /// </value>
        public TransducerType Transducer
        {
            get => m_transducer;
            set
            {
                m_transducer = value;
                OnPropertyChanged(nameof(Transducer));
            }
        }

        /// <summary>
        /// Gets or sets the type of the signal.
        /// </summary>
        /// <value>
        /// The type of the signal.
        /// </value>
        public InputTypesEnum SignalType
        {
            get => m_signalType;
            set
            {
                m_signalType = value;
                OnPropertyChanged(nameof(SignalType));
            }
        }

        /// <summary>
        /// Gets the signal types.
        /// </summary>
        /// <value>
        /// The signal types.
        /// </value>
        public IEnumerable<InputTypesEnum> SignalTypes
        {
            get
            {
                if(SpeechType == SpeechType.Speech)
                {
                    yield return InputTypesEnum.FreeTalk;
                }
                yield return InputTypesEnum.Soundfield;
                yield return InputTypesEnum.Undefined;
                if(SpeechType == SpeechType.Speech)
                {
                    yield return InputTypesEnum.SpeechStimulus;
                }
                yield return InputTypesEnum.SpeechNoise;
            }
        }

        /// <summary>
        /// Gets or sets the level unit.
        /// </summary>
        /// <value>
        /// The level unit.
        /// </value>
        public LevelUnit LevelUnit
        {
            get => m_levelUnit;
            set
            {
                m_levelUnit = value;
                OnPropertyChanged(nameof(LevelUnit));
            }
        }

        /// <summary>
        /// Gets the level units.
        /// </summary>
        /// <value>
        /// The level units.
        /// </value>
        public IEnumerable<LevelUnit> LevelUnits
        {
            get
            {
                yield return LevelUnit.HLdB;
                yield return LevelUnit.SNHLdB;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is free field equivalent filter active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is free field equivalent filter active; otherwise, <c>false</c>.
        /// </value>
        public bool IsFreeFieldEquivalentFilterActive
        {
            get => m_isFreeFieldEquivalentFilterActive;
            set
            {
                m_isFreeFieldEquivalentFilterActive = value;
                OnPropertyChanged(nameof(IsFreeFieldEquivalentFilterActive));
            }
        }

        /// <summary>
        /// Gets the title display type.
        /// </summary>
        /// <value>
        /// The title display type.
        /// </value>
        public string TitleDisplayType => "Display Type";

        /// <summary>
        /// Gets the title transducer.
        /// </summary>
        /// <value>
        /// The title transducer.
        /// </value>
        public string TitleTransducer => "Transducer";

        /// <summary>
        /// Gets the title ear sides.
        /// </summary>
        /// <value>
        /// The title ear sides.
        /// </value>
        public string TitleEarSides => "Ears";

        /// <summary>
        /// Gets the title symbol set.
        /// </summary>
        /// <value>
        /// The title symbol set.
        /// </value>
        public string TitleSymbolSet => "Symbol Set";

        /// <summary>
        /// Gets the type of the title signal.
        /// </summary>
        /// <value>
        /// The type of the title signal.
        /// </value>
        public string TitleSignalType => "Signal Type";

        /// <summary>
        /// Gets the title level unit.
        /// </summary>
        /// <value>
        /// The title level unit.
        /// </value>
        public string TitleLevelUnit => "Level Unit";

        /// <summary>
        /// Gets the title bc line style.
        /// </summary>
        /// <value>
        /// The title bc line style.
        /// </value>
        public string TitleBCLineStyle => "BC Line Style";

        /// <summary>
        /// Gets the title free field eq filter.
        /// </summary>
        /// <value>
        /// The title free field eq filter.
        /// </value>
        public string TitleFreeFieldEqFilter => "FreeField Equivalent Filter";

        /// <summary>
        /// Resets the specified device type audiometry configuration.
        /// </summary>
        /// <param name="deviceTypeViewModel">The device type audiometry configuration.</param>
        public void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            LocalizedEarSide = EarSides.First(e => e.Value == EarSide.None);
            SymbolSet = AudiogramSymbolSetEnum.Standard;
            Transducer = TransducerType.DD45;
            LevelUnit = LevelUnit.HLdB;
            BcLineStyle = BCLineStyleEnum.LeftLeftRightRight;

            switch (SpeechType)
            {
                case SpeechType.Speech:
                    DisplayType = DisplayTypeEnum.OldDinNotation;
                    SignalType = InputTypesEnum.SpeechStimulus;
                    break;
                case SpeechType.FreiburgerTest:
                    DisplayType = DisplayTypeEnum.SpeechMiddle;
                    SignalType = InputTypesEnum.SpeechNoise;
                    break;
            }
        }
    }
}
