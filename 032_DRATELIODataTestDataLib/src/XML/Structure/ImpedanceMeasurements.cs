/*
 * Holds one set of impedance results in five serialized arrays (tympanograms, reflexes, reflex
 * decays, ETF intact and ETF perforated). The IImpedanceMeasurements members are XmlIgnore'd and
 * computed from those arrays on each read. Merge appends another set's results to these arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Impedance.Measurements;
using DRATELIO.Data.TestDataLib.Interface;

namespace DRATELIO.Data.TestDataLib.XML.Structure
{
    public class ImpedanceMeasurements : Measurements, IImpedanceMeasurements
    {
        /// <summary>
        /// Any of these arrays can be null, and every member below handles null.
        /// </summary>
        public ETF1[] ETF1List { get; set; }
        public ETF2[] ETF2List { get; set; }
        public ReflexDecay[] ReflexDecayList { get; set; }
        public Reflex[] ReflexList { get; set; }
        public Tympanogram[] TympanogramList { get; set; }

        /// <summary>
        /// These return the arrays themselves, so they can be null as well.
        /// </summary>
        [XmlIgnore] public IEnumerable<Tympanogram> Tympanograms => TympanogramList;
        [XmlIgnore] public IEnumerable<Reflex> Reflexes => ReflexList;
        [XmlIgnore] public IEnumerable<ReflexDecay> ReflexDecays => ReflexDecayList;
        [XmlIgnore] public IEnumerable<ETF1> Etf1s => ETF1List;
        [XmlIgnore] public IEnumerable<ETF2> Etf2s => ETF2List;

        /// <summary>
        /// Both null and empty arrays give false.
        /// </summary>
        [XmlIgnore] public bool HasTympanometry => TympanogramList?.Length > 0;
        [XmlIgnore] public bool HasReflexes => ReflexList?.Length > 0;
        /// <summary>
        /// Unlike HasReflexes, this is true with an empty reflex array once tympanograms exist.
        /// </summary>
        [XmlIgnore] public bool HasTympReflexes => HasTympanometry && ReflexList != null;
        [XmlIgnore] public bool HasReflexDecays => ReflexDecayList?.Length > 0;
        [XmlIgnore] public bool HasEtfIntact => ETF1List?.Length > 0;
        [XmlIgnore] public bool HasEtfPerforated => ETF2List?.Length > 0;

        /// <summary>
        /// Taken from the first non-empty list, in the order tympanograms, reflexes, decays, ETF
        /// intact, ETF perforated. Example: tympanograms all Left give Left, Left and Right mixed
        /// give Both, and no data gives Undefined.
        /// </summary>
        [XmlIgnore]
        public EarSide EarSide =>
            HasTympanometry ? Common(TympanogramList.Select(t => t.EarSide)) :
            HasReflexes ? Common(ReflexList.Select(r => r.EarSide)) :
            HasReflexDecays ? Common(ReflexDecayList.Select(d => d.EarSide)) :
            HasEtfIntact ? Common(ETF1List.Select(e => e.EarSide)) :
            HasEtfPerforated ? Common(ETF2List.Select(e => e.EarSide)) :
            EarSide.Undefined;

        /// <summary>
        /// Read from the first element only, and here ETF lists come before reflex decays.
        /// </summary>
        [XmlIgnore]
        public bool? ShowsEarSidesInterchanged =>
            HasTympanometry ? TympanogramList[0].ShowEarSidesInterchanged :
            HasReflexes ? ReflexList[0].ShowEarSidesInterchanged :
            HasEtfIntact ? ETF1List[0].ShowEarSidesInterchanged :
            HasEtfPerforated ? ETF2List[0].ShowEarSidesInterchanged :
            HasReflexDecays ? ReflexDecayList[0].ShowEarSidesInterchanged : null;

        /// <summary>
        /// Null when there are no tympanograms.
        /// </summary>
        [XmlIgnore] public double? TympanogramFrequency => TympanogramList?.FirstOrDefault()?.Frequency;

        [XmlIgnore]
        public MeasurementStatus? TympanometryStatus =>
            HasTympanometry ? Summary(TympanogramList.Select(t => t.Status)) : null;

        [XmlIgnore]
        public MeasurementStatus? ReflexStatus => HasReflexes ? Summary(ReflexList.Select(r => r.Status)) : null;

        /// <summary>
        /// The mode of the first reflex, else of the first reflex decay, else ReflexMode's default
        /// value.
        /// </summary>
        [XmlIgnore]
        public ReflexMode ReflexMode =>
            (ReflexList?.FirstOrDefault()?.Mode ?? ReflexDecayList?.FirstOrDefault()?.Mode).GetValueOrDefault();

        /// <summary>
        /// Resolved in the same order as ReflexMode, and false when both lists are null or empty.
        /// </summary>
        [XmlIgnore]
        public bool IsReversed =>
            (ReflexList?.FirstOrDefault()?.IsReversed ?? ReflexDecayList?.FirstOrDefault()?.IsReversed).GetValueOrDefault();

        /// <summary>
        /// True only when this object is a T and at least one list has entries.
        /// </summary>
        public bool HasData<T>() where T : IMeasurements =>
            this is T && (HasTympanometry || HasReflexes || HasReflexDecays || HasEtfIntact || HasEtfPerforated);

        public bool HasData<T>(EarSide earSide) where T : IMeasurements
        {
            // Both needs each side separately, and each of those calls checks the type too.
            if (EarSide.Both == earSide) return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);
            if (!(this is T)) return false;
            // Only the first non-empty list is consulted. Example: tympanograms only for Left,
            // with reflexes for Right, make the Right query false.
            if (HasTympanometry) return TympanogramList.Any(t => earSide == t.EarSide);
            if (HasReflexes) return ReflexList.Any(r => earSide == r.EarSide);
            if (HasReflexDecays) return ReflexDecayList.Any(d => earSide == d.EarSide);
            if (HasEtfIntact) return ETF1List.Any(e => earSide == e.EarSide);
            return HasEtfPerforated && ETF2List.Any(e => earSide == e.EarSide);
        }

        public void Merge(IMeasurements measurements)
        {
            // Any other measurement type throws.
            if (!(measurements is IImpedanceMeasurements impedanceMeasurements))
                throw new NotImplementedException($"only IImpedanceMeasurements can be merged");

            // Null source lists are skipped, and a null list here starts as empty; existing
            // entries come before the merged ones.
            if (impedanceMeasurements.Tympanograms != null)
                TympanogramList = (TympanogramList ?? new Tympanogram[0]).Concat(impedanceMeasurements.Tympanograms).ToArray();
            if (impedanceMeasurements.Reflexes != null)
                ReflexList = (ReflexList ?? new Reflex[0]).Concat(impedanceMeasurements.Reflexes).ToArray();
            if (impedanceMeasurements.ReflexDecays != null)
                ReflexDecayList = (ReflexDecayList ?? new ReflexDecay[0]).Concat(impedanceMeasurements.ReflexDecays).ToArray();
            if (impedanceMeasurements.Etf1s != null)
                ETF1List = (ETF1List ?? new ETF1[0]).Concat(impedanceMeasurements.Etf1s).ToArray();
            if (impedanceMeasurements.Etf2s != null)
                ETF2List = (ETF2List ?? new ETF2[0]).Concat(impedanceMeasurements.Etf2s).ToArray();
        }

        /// <summary>
        /// One distinct side gives that side, and mixed sides give Both; callers only pass
        /// non-empty lists.
        /// </summary>
        private static EarSide Common(IEnumerable<EarSide> earSides) =>
            earSides.Distinct().Count() == 1 ? earSides.First() : EarSide.Both;

        /// <summary>
        /// A missing status wins over Fail. Examples: {Pass, Fail} gives Fail, {Fail, null} gives
        /// Undefined, and all Pass gives Pass.
        /// </summary>
        private static MeasurementStatus Summary(IEnumerable<MeasurementStatus?> statuses) =>
            statuses.Any(s => !s.HasValue) ? MeasurementStatus.Undefined :
            statuses.Any(s => s == MeasurementStatus.Fail) ? MeasurementStatus.Fail : MeasurementStatus.Pass;
    }
}
