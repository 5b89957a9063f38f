/*
 * One row of the tone audiogram, pairing a tone view model with the shared label provider and a
 * flag that marks it as the mask row of that curve. The collection view model sets all three
 * through the internal setters when it builds its rows.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ToneAudiometryItem : BaseViewModel
    {
        public ToneAudiometryViewModel ViewModel { get; internal set; }

        public ConductionTypeLabelProvider ConductionTypeLabelProvider { get; internal set; }

        public bool IsMask { get; internal set; }

        public string LocalizedSubMeasurementType
        {
            get
            {
                // Undefined and unknown sub-measurement types throw; hearing loss yields the enum
                // member name StandardMeasurement rather than a translated string.
                switch (ViewModel.SubMeasurementType)
                {
                    case SubMeasurementTypesEnum.UnDefinedMeasurement:
                        throw new InvalidEnumArgumentException();
                    case SubMeasurementTypesEnum.HearingLoss:
                        return SubMeasurementTypesEnum.StandardMeasurement.ToString();
                    case SubMeasurementTypesEnum.HighFrequencyMeasurement:
                        return LanguageReader.Instance.GetString(StringIDEnum.IDS_HIGH_FREQUENCIES_MEASUREMENT);
                    case SubMeasurementTypesEnum.ReferenceMeasurement:
                        return LanguageReader.Instance.GetString(StringIDEnum.IDS_REFERENCE_MEASUREMENT);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The mask flag is passed to the label provider, so the plain row and the mask row of one
        /// curve can be labelled differently.
        /// </summary>
        public string LocalizedConductionType => ConductionTypeLabelProvider.GetLabel(ViewModel.ConductionType, IsMask);

        public string LocalizedCondition
        {
            get
            {
                // Only the unmasked condition has a label; every other condition throws
                // InvalidEnumArgumentException.
                if (ConditionEnum.Unmasked == ViewModel.Condition)
                {
                    return LanguageReader.Instance.GetString(StringIDEnum.IDS_UNMASKED);
                }
                throw new InvalidEnumArgumentException();
            }
        }

        public string ShortLocalizedConductionType => ConductionTypeLabelProvider.GetShortLabel(ViewModel.ConductionType);

        /// <summary>
        /// Shows the short name of the ear opposite the measured one, via ToOpposite.
        /// </summary>
        public string ShortLocalizedMaskedEarSide => ViewModel.EarSide.ToOpposite().ToShortLocalizedString();
    }
}
