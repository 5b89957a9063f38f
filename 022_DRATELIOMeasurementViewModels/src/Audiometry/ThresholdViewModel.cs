/*
 * Presents one tone threshold from a Threshold record, turning its intensity, masked intensity and
 * status into display strings; the owning tone view model sets frequency availability after
 * construction through the internal setter.
 */
using System;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ThresholdViewModel : BaseViewModel
    {
        public ThresholdViewModel(Threshold threshold)
        {
            Model = threshold;
        }

        private Threshold Model { get; }

        public int Frequency => Model.Frequency;

        public string LocalizedFrequency => Frequency.ToKSuffixNumberString();

        public bool IsFrequencyAvailable { get; internal set; }

        /// <summary>
        /// A missing intensity reads as 1000 here, while the localized strings below use an empty
        /// string instead.
        /// </summary>
        public int Intensity => Model.Intensity ?? 1000;

        public string LocalizedIntensity
        {
            get
            {
                var intensity = Model.Intensity?.ToString() ?? string.Empty;
                // Response shows nothing and NoResponse shows the intensity, a space, then the
                // no-response label, so an intensity of 80 gives "80 " plus the label.
                // UnComfortable shows the bare intensity, and any other status throws
                // ArgumentOutOfRangeException.
                return Model.Status == ToneAudiometryStatus.Response
                           ? string.Empty
                           : Model.Status == ToneAudiometryStatus.NoResponse
                               ? intensity + " " + LocalizedNoResponse
                               : Model.Status == ToneAudiometryStatus.UnComfortable
                                   ? intensity
                                   : throw new ArgumentOutOfRangeException();
            }
        }

        public string LocalizedMaskIntensity
        {
            get
            {
                var intensity = Model.IntensityMasked?.ToString() ?? string.Empty;
                // Same status rule as LocalizedIntensity, except that NoResponse and UnComfortable
                // both give the masked intensity alone, which is empty when it is null.
                return Model.Status == ToneAudiometryStatus.Response
                           ? string.Empty
                           : Model.Status == ToneAudiometryStatus.NoResponse
                             || Model.Status == ToneAudiometryStatus.UnComfortable
                               ? intensity
                               : throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Both intensities are needed, so a masked value without a plain one counts as unmasked.
        /// </summary>
        public bool HasMask => Model.Intensity.HasValue && Model.IntensityMasked.HasValue;

        public string LocalizedNoResponse => LanguageReader.Instance.GetString(StringIDEnum.IDS_NO_RESPONSE);

        public ToneAudiometryStatus Status => Model.Status;

        public PulseTypeEnum? PresentationType => Model.PresentationType;

        public InputTypesEnum SignalType => Model.SignalType;
    }
}
