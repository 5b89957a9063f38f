/*
 * View model for a QuickSIN speech-in-noise test result that exposes the model's ear, transducer,
 * signal type, level and SNR loss for display. The ear side and transducer are turned into
 * localized short labels through LanguageReader. Values outside the expected enum members throw
 * instead of showing a blank label.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;
using System;
using System.ComponentModel;
using System.Globalization;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class QuickSinViewModel : EarMeasurementViewModel
    {
        public QuickSinViewModel(QuickSin quickSin)
        {
            Model = quickSin;
        }

        QuickSin Model { get; }
        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Test_QuickSIN;
        public override EarSide EarSide => Model.EarSide;
        /// <summary>
        /// OD, OS and BINAURAL each map to their own string; Both reads as BINAURAL. None and LeftToRight throw
        /// InvalidEnumArgumentException, and undefined values throw ArgumentOutOfRangeException.
        /// </summary>
        public string ShortLocalizedEarSide
        {
            get
            {
                switch (this.EarSide)
                {
                    case EarSide.OD:
                        return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem58);
                    case EarSide.OS:
                        return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem59);
                    case EarSide.BINAURAL:
                    case EarSide.Both:
                        return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem60);
                    case EarSide.None:
                    case EarSide.LeftToRight:
                        throw new InvalidEnumArgumentException();
                    default:
                        throw new ArgumentOutOfRangeException(nameof(EarSide));
                }
            }
        }

        public ConductionTypes ConductionType => Model.ConductionTypes;
        public InputTypesEnum InputType => Model.SignalType;
        /// <summary>
        /// Formatted with the current culture, so the decimal separator follows the user's
        /// settings.
        /// </summary>
        public string LocalizedSnrLoss => Model.SnrLoss.ToString(CultureInfo.CurrentCulture);
        public int Level => Model.Level;
        public LevelUnit LevelUnit => Model.LevelUnit;
        public string TestGroupName => Model.TestGroupName;

        /// <summary>
        /// Each of the four transducers has its own localized string. None throws
        /// InvalidEnumArgumentException, and undefined values throw ArgumentOutOfRangeException.
        /// </summary>
        public string LocalizedTransducerType
        {
            get
            {
                switch (this.ConductionType)
                {
                    case ConductionTypes.Air:
                        return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem133);
                    case ConductionTypes.Phones:
                        return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem134);
                    case ConductionTypes.Bone:
                        return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem135);
                    case ConductionTypes.Soundfield:
                        return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem136);
                    case ConductionTypes.None:
                        throw new InvalidEnumArgumentException();
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
