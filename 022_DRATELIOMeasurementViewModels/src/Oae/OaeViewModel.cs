/*
 * Presents one ear's OAE measurement: it wraps the OtoacousticEmission model, turns its
 * frequencies into OaeFrequencyViewModel items, and derives chart data and localized text from
 * them. The public constructor reads a recorded measurement; the protected one builds a model from
 * settings alone, with frequency items that carry no measurements, and NullOaeViewModel uses it.
 * Chart lines come from GetFrequencyPropertySegments, which splits the frequencies into contiguous
 * runs of plottable points whose x value is the frequency's index, and SnrColumnItems colors bars
 * by status and pass mode. The Localized properties feed OaeInfoViewModel.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using OxyPlot;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.MeasurementViewModels.Oae
{
    public class OaeViewModel : EarMeasurementViewModel, IStatusProvider
    {
        public OaeViewModel(OtoacousticEmission otoacousticEmission)
        {
            Model = otoacousticEmission;
            // Every item gets the model's Peak as TePeak and this measurement's OAE type.
            Frequencies = Model.Frequencies.Select(f => new OaeFrequencyViewModel(f, Model.Peak, OaeType)).ToList();
        }

        protected OaeViewModel(EarSide earSide, OaeSimpleType type, InstrumentGraphType instrumentGraphType,
            OaeProtocolType protocolType, bool protocolModified, IEnumerable<double> frequencyValues)
        {
            Model = new OtoacousticEmission
            {
                EarSide = earSide,
                Type = type,
                InstrumentGraphType = instrumentGraphType,
                ProtocolType = protocolType,
                IsProtocolModified = protocolModified
            };

            // Items built from bare frequency values have a null model, so all their measured
            // values are null.
            Frequencies = frequencyValues.Select(f => new OaeFrequencyViewModel(f, OaeType)).ToList();
        }

        private OtoacousticEmission Model { get; }

        public OaeSimpleType OaeType => Model.Type;

        public MeasurementStatusEnum Status => Model.Result.ToMeasurementStatusEnum();

        /// <summary>
        /// True whenever the model's frequency collection is set, even if it is empty.
        /// </summary>
        public override bool HasData => Model.Frequencies != null;

        public bool AutoStop => Model?.AutoStop ?? false;

        public bool ReverseFrequency => Model?.ReverseFrequency ?? false;

        public IEnumerable<OaeFrequencyViewModel> Frequencies { get; }

        public IEnumerable<double> FrequencyValues => Frequencies.Select(f => f.Frequency);

        public virtual double PassSignalToNoiseRatio => Model?.PassSignalToNoiseRatio ?? 0;

        public string ProtocolName => ProtocolType.ToProtocolTitle(IsProtocolModified);

        /// <summary>
        /// False when the model is null or PassFrequency is not above zero, because a lifted
        /// comparison with null gives false.
        /// </summary>
        public bool PassFrequencyOn => Model?.PassFrequency > 0;

        public double? MinPassSetting => Model.MinPassSetting;

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Oaes;

        public override EarSide EarSide => Model?.EarSide ?? EarSide.Left;

        public InstrumentGraphType InstrumentGraphType => Model.InstrumentGraphType;

        internal OaeProtocolType ProtocolType => Model.ProtocolType;

        internal bool IsProtocolModified => Model.IsProtocolModified;

        public IEnumerable<IEnumerable<DataPoint>> NoiseFloorSegments =>
            GetFrequencyPropertySegments(f => f.NoiseFloor);

        public IEnumerable<IEnumerable<DataPoint>> DistortionProductSegments =>
            GetFrequencyPropertySegments(f => f.DistortionProduct, true);

        /// <summary>
        /// Only frequencies with an SNR get a bar, and CategoryIndex counts only those; invalid
        /// points keep their slot with value 0 and a transparent color.
        /// </summary>
        public IEnumerable<ColumnItem> SnrColumnItems => Frequencies?.Where(f => f.SignalToNoiseRatio.HasValue)
            .Select((f, i) => new ColumnItem
            {
                Value = f.IsValid ? f.SignalToNoiseRatio.Value : 0,
                Color = f.IsValid ? GetColor(f.Status.GetValueOrDefault()) : OxyColors.Transparent,
                CategoryIndex = i
            });

        public string LocalizedFrequenciesForPassTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.OaeFrequenciesForPass) ?? "";

        /// <summary>
        /// Formats passed count over total, e.g. "12/16"; a null model or frequency list leaves
        /// that part empty.
        /// </summary>
        public string
            LocalizedFrequenciesForPass => $@"{Model?.PassFrequency}/{Model?.Frequencies?.Count()}";

        public string LocalizedMinLevelTitle => LanguageReader.Instance.GetString(StringIDEnum.DisplayNameDpMinLevel);

        public string LocalizedMinLevel => MinPassSetting.HasValue
            ? $@"{MinPassSetting} {LanguageReader.Instance.GetString(StringIDEnum.UnitSpl)}"
            : $@"-- {LanguageReader.Instance.GetString(StringIDEnum.UnitSpl)}";

        public string LocalizedSnrForPassTitle => LanguageReader.Instance.GetString(StringIDEnum.OaeSnrForPass) ?? "";

        public string LocalizedSnrForPass => $@"{PassSignalToNoiseRatio} {LanguageReader.Instance.GetString(StringIDEnum.UnitDb)}";

        public string LocalizedAveragingTimeTitle =>
            LanguageReader.Instance.GetString(StringIDEnum.OaeAveragingTime);

        public string LocalizedAveragingTime => $@"{Model.AveragingTime} {LanguageReader.Instance.GetString(StringIDEnum.UnitSec)}";

        public string LocalizedStatus => Status.ToLocalizedString();

        /// <summary>
        /// A stored Quality takes precedence; otherwise the acceptance percentages of valid, used
        /// points are averaged, e.g. 80, 85 and 90 give 85. Average over nullable ints returns null
        /// when no point qualifies, which the pattern match turns into a null Quality; Math.Round
        /// rounds halves to even, so 82.5 gives 82.
        /// </summary>
        public int? Quality => Model.Quality ?? (Frequencies.Where(f =>
            f.IsValid && f.IsUsed && f.NumberOfBlockAcceptedPercent.HasValue).Average(f =>
            f.NumberOfBlockAcceptedPercent) is double average ? (int) Math.Round(average) : (int?) null);

        public string LocalizedQuality => Quality.HasValue
            ? $@"{LanguageReader.Instance.GetString(StringIDEnum.OaeMeasurementQuality)}: {Quality.Value} {LanguageReader.Instance.GetString(StringIDEnum.UnitPercent)}"
            : string.Empty;

        /// <summary>
        /// Pass points get the pass color and others orange, but when pass frequency is off every
        /// point gets purple.
        /// </summary>
        private OxyColor GetColor(MeasurementStatus status)
        {
            var color = status == MeasurementStatus.Pass
                ? Constants.PassColorKey.ToOxyColorOrDefault()
                : Constants.CompareOrangeColorKey.ToOxyColorOrDefault();

            if (!PassFrequencyOn) color = Constants.ComparePurpleColorKey.ToOxyColorOrDefault();

            return color;
        }

        /// <summary>
        /// Walks Frequencies once; a point ends the current segment when its value is null, it is
        /// unused, or it is invalid while skipInvalidFrequencies is set. index holds the x position
        /// where the next segment starts, so gaps keep their width: plottable, plottable, gap,
        /// plottable yields one segment at x 0 to 1 and one at x 3.
        /// </summary>
        private IEnumerable<IEnumerable<DataPoint>> GetFrequencyPropertySegments(
            Func<OaeFrequencyViewModel, double?> propertySelector, bool skipInvalidFrequencies = false)
        {
            var index = 0;
            var segmentFrequencies = new List<OaeFrequencyViewModel>();
            foreach (var frequency in Frequencies)
            {
                if (propertySelector(frequency).HasValue && frequency.IsUsed &&
                    (frequency.IsValid || !skipInvalidFrequencies))
                {
                    segmentFrequencies.Add(frequency);
                }
                else
                {
                    if (segmentFrequencies.Any())
                    {
                        // The returned points are built from the list before the Clear below, so
                        // reusing the list leaves yielded segments unchanged.
                        yield return GetFrequencyPropertySegment(segmentFrequencies, index, propertySelector);
                        index += segmentFrequencies.Count;
                        segmentFrequencies.Clear();
                    }

                    index++;
                }
            }

            if (segmentFrequencies.Any())
                yield return GetFrequencyPropertySegment(segmentFrequencies, index, propertySelector);
        }

        private IEnumerable<DataPoint> GetFrequencyPropertySegment(List<OaeFrequencyViewModel> frequencies,
            int offset, Func<OaeFrequencyViewModel, double?> propertySelector)
        {
            // A single point is passed through ToDyad; longer runs map the point at position i to
            // x = offset + i, with null values read as 0.
            switch (frequencies.Count)
            {
                case 0:
                    return Enumerable.Empty<DataPoint>();
                case 1:
                    return new DataPoint(offset, propertySelector(frequencies.First()).GetValueOrDefault()).ToDyad();
                default:
                    return frequencies
                        .Select((f, i) => new DataPoint(offset + i, propertySelector(f).GetValueOrDefault()))
                        .ToList();
            }
        }
    }
}
