/*
 * Holds the impedance results of a test as five XML-serialized arrays (tympanograms, reflexes,
 * reflex decays, ETF1 and ETF2) and derives summary values from them for display. The XmlIgnore
 * enumerables and Has flags are read-only views over those arrays. Each summary property checks
 * the Has flags to pick which array to read. Merge grows the arrays by appending another impedance
 * set's entries, after which every derived value reflects the combined data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.XML.Structure
{
    public class ImpedanceMeasurements : Measurements, IImpedanceMeasurements
    {
        /// <summary>
        /// These enumerables expose the arrays through the interface without being serialized, and
        /// each returns null when its array is null.
        /// </summary>
        [XmlIgnore] public IEnumerable<Tympanogram> Tympanograms => TympanogramList;

        [XmlIgnore] public IEnumerable<Reflex> Reflexes => ReflexList;

        [XmlIgnore] public IEnumerable<ReflexDecay> ReflexDecays => ReflexDecayList;

        [XmlIgnore] public IEnumerable<ETF1> Etf1s => ETF1List;

        [XmlIgnore] public IEnumerable<ETF2> Etf2s => ETF2List;

        /// <summary>
        /// XmlSerializer reads and writes these arrays, and any of them may be null, so every
        /// reader below null-checks them or goes through a Has flag.
        /// </summary>
        public ETF1[] ETF1List { get; set; }

        public ETF2[] ETF2List { get; set; }

        public ReflexDecay[] ReflexDecayList { get; set; }

        public Reflex[] ReflexList { get; set; }

        public Tympanogram[] TympanogramList { get; set; }

        #region GUI properties


        /// <summary>
        /// Each Has flag is false for both a null and an empty array, so once it is true, element 0
        /// can be indexed safely.
        /// </summary>
        [XmlIgnore] public bool HasTympanometry => TympanogramList?.Length > 0;

        [XmlIgnore] public bool HasReflexes => ReflexList?.Length > 0;

        /// <summary>
        /// Unlike the other flags, this one needs tympanograms but only a non-null reflex array, so
        /// an empty reflex array still yields true.
        /// </summary>
        [XmlIgnore] public bool HasTympReflexes => HasTympanometry && ReflexList != null;

        [XmlIgnore] public bool HasReflexDecays => ReflexDecayList?.Length > 0;

        [XmlIgnore] public bool HasEtfIntact => ETF1List?.Length > 0;

        [XmlIgnore] public bool HasEtfPerforated => ETF2List?.Length > 0;

        /// <summary>
        /// Only the first non-empty list is examined, in the order tympanograms, reflexes, reflex
        /// decays, ETF1, ETF2. It returns that list's common side, or Both when its entries differ,
        /// and later lists are ignored. Example: tympanograms Left and Left with reflexes Right
        /// give Left; tympanograms Left and Right give Both; all lists empty give Undefined.
        /// </summary>
        [XmlIgnore]
        public virtual EarSide EarSide
        {
            get
            {
                if (HasTympanometry)
                {
                    var firstEarSide = TympanogramList[0].EarSide;
                    return !TympanogramList.Any(tympanogram => tympanogram.EarSide != firstEarSide) ? firstEarSide : EarSide.Both;
                }

                if (HasReflexes)
                {
                    var firstEarSide = ReflexList[0].EarSide;
                    return !ReflexList.Any(reflex => reflex.EarSide != firstEarSide) ? firstEarSide : EarSide.Both;
                }

                if (HasReflexDecays)
                {
                    var firstEarSide = ReflexDecayList[0].EarSide;
                    return !ReflexDecayList.Any(decay => decay.EarSide != firstEarSide) ? firstEarSide : EarSide.Both;
                }
                if (HasEtfIntact)
                {
                    var firstEarSide = ETF1List[0].EarSide;
                    return !ETF1List.Any(etf1 => etf1.EarSide != firstEarSide) ? firstEarSide : EarSide.Both;
                }
                if (HasEtfPerforated)
                {
                    var firstEarSide = ETF2List[0].EarSide;
                    return !ETF2List.Any(etf2 => etf2.EarSide != firstEarSide) ? firstEarSide : EarSide.Both;
                }
                return EarSide.Undefined;
            }
        }

        /// <summary>
        /// Returns the flag of the first entry of the first non-empty list, checked in a different
        /// order than EarSide: tympanograms, reflexes, ETF1, ETF2, then reflex decays. It is null
        /// when all lists are empty.
        /// </summary>
        [XmlIgnore]
        public virtual bool? ShowsEarSidesInterchanged
        {
            get
            {
                if (HasTympanometry)
                {
                    return TympanogramList[0].ShowEarSidesInterchanged;
                }
                if (HasReflexes)
                {
                    return ReflexList[0].ShowEarSidesInterchanged;
                }
                if (HasEtfIntact)
                {
                    return ETF1List[0].ShowEarSidesInterchanged;
                }
                if (HasEtfPerforated)
                {
                    return ETF2List[0].ShowEarSidesInterchanged;
                }
                return HasReflexDecays ? ReflexDecayList[0].ShowEarSidesInterchanged : (bool?)null;
            }
        }


        /// <summary>
        /// This is the frequency of the first tympanogram, or null when the array is null or empty.
        /// </summary>
        [XmlIgnore] public double? TympanogramFrequency => TympanogramList?.FirstOrDefault()?.Frequency;

        /// <summary>
        /// Returns null without tympanograms. Otherwise a missing status anywhere wins over
        /// failures, and a failure wins over passes. Example: Ok and Fail give Fail, while Ok, null
        /// and Fail give Undefined.
        /// </summary>
        [XmlIgnore]
        public MeasurementStatus? TympanometryStatus
        {
            get
            {
                if (!HasTympanometry)
                {
                    return null;
                }

                return TympanogramList.Any(p => !p.Status.HasValue) ? MeasurementStatus.Undefined : TympanogramList.Any(p => p.Status == MeasurementStatus.Fail) ? MeasurementStatus.Fail : MeasurementStatus.Ok;
            }
        }


        /// <summary>
        /// Applies the same precedence as TympanometryStatus to the reflex entries.
        /// </summary>
        [XmlIgnore]
        public MeasurementStatus? ReflexStatus
        {
            get
            {
                if (!HasReflexes)
                {
                    return null;
                }

                return ReflexList.Any(p => !p.Status.HasValue) ? MeasurementStatus.Undefined : ReflexList.Any(p => p.Status == MeasurementStatus.Fail) ? MeasurementStatus.Fail : MeasurementStatus.Ok;
            }
        }

        /// <summary>
        /// Takes the first reflex's mode, falling back to the first reflex decay's when there are
        /// no reflexes; with neither, the enum's default value is returned.
        /// </summary>
        [XmlIgnore]
        public ReflexMode ReflexMode
        {
            get
            {
                var mode = ReflexList?.FirstOrDefault()?.Mode;

                if (!mode.HasValue)
                {
                    mode = ReflexDecayList?.FirstOrDefault()?.Mode;
                }
                return mode.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Uses the same fallback as ReflexMode and is false when neither list has an entry.
        /// </summary>
        [XmlIgnore]
        public bool IsReversed
        {
            get
            {
                var isReversed = ReflexList?.FirstOrDefault()?.IsReversed;
                if (!isReversed.HasValue)
                {
                    isReversed = ReflexDecayList?.FirstOrDefault()?.IsReversed;
                }
                return isReversed.GetValueOrDefault();
            }
        }
        #endregion

        /// <summary>
        /// True only when this object is a T and at least one of the five lists is non-empty.
        /// </summary>
        public virtual bool HasData<T>() where T : IMeasurements
        {
            return this is T && (HasTympanometry || HasReflexes  || HasReflexDecays || HasEtfIntact || HasEtfPerforated);
        }

        public virtual bool HasData<T>(EarSide earSide) where T : IMeasurements
        {
            // Both is answered by two recursive calls, so it needs entries for Right and for Left,
            // possibly in different lists.
            if (EarSide.Both == earSide)
            {
                return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);
            }

            // Entries are matched by exact equality, so an entry whose EarSide is Both does not
            // count for Right or Left.
            if (this is T)
            {
                if (TympanogramList?.Length > 0)
                {
                    if (TympanogramList.Any(t => earSide == t.EarSide)) return true;
                }
                if (ReflexList?.Length > 0)
                {
                    if (ReflexList.Any(r => earSide == r.EarSide)) return true;
                }
                if (ReflexDecayList?.Length > 0)
                {
                    if (ReflexDecayList.Any(d => earSide == d.EarSide)) return true;
                }
                if (ETF1List?.Length > 0)
                {
                    if (ETF1List.Any(e => earSide == e.EarSide)) return true;
                }
                return ETF2List?.Length > 0 && ETF2List.Any(e => earSide == e.EarSide);
            }

            return false;
        }

        public virtual void Merge(IMeasurements measurements)
        {
            // Any set that does not implement IImpedanceMeasurements is rejected with
            // NotImplementedException.
            if (!(measurements is IImpedanceMeasurements tdoaMeasurements))
            {
                throw new NotImplementedException();
            }

            // For each list, a null incoming sequence leaves it untouched. Otherwise incoming
            // entries are appended after the existing ones, a null local array counts as empty,
            // and duplicates are kept. Example: two local tympanograms merged with three incoming
            // give five.
            if (tdoaMeasurements.Tympanograms != null)
            {
                TympanogramList = (TympanogramList ?? new Tympanogram[0]).Concat(tdoaMeasurements.Tympanograms).ToArray();
            }

            if (tdoaMeasurements.Reflexes != null)
            {
                ReflexList = (ReflexList ?? new Reflex[0]).Concat(tdoaMeasurements.Reflexes).ToArray();
            }

            if (tdoaMeasurements.ReflexDecays != null)
            {
                ReflexDecayList = (ReflexDecayList ?? new ReflexDecay[0]).Concat(tdoaMeasurements.ReflexDecays).ToArray();
            }

            if (tdoaMeasurements.Etf1s != null)
            {
                ETF1List = (ETF1List ?? new ETF1[0]).Concat(tdoaMeasurements.Etf1s).ToArray();
            }

            if (tdoaMeasurements.Etf2s != null)
            {
                ETF2List = (ETF2List ?? new ETF2[0]).Concat(tdoaMeasurements.Etf2s).ToArray();
            }
        }

        /// <summary>
        /// Every call throws NotImplementedException.
        /// </summary>
        public void UpdateFrom(IDeviceConfiguration deviceConfiguration)
        {
            throw new NotImplementedException();
        }
    }
}
