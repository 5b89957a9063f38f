/*
 * Derives a single auditory brainstem response measurement from an array of individual responses.
 * Ear side, overall result and duration are recomputed from the array on every read. Merge appends
 * another set's responses to that array, so the derived values follow the combined set.
 */
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Common.TestData.XML.Structure
{
    public class AbrMeasurements : Measurements, IAbrMeasurements
    {
        /// <summary>
        /// A null or empty list gives Undefined. If every entry shares the first entry's side, that
        /// side is returned. Any difference gives Binaural, e.g. Left, Left, Right → Binaural.
        /// </summary>
        public EarSide EarSide => AuditoryBrainstemResponseList?.Any() == true
            ? AuditoryBrainstemResponseList.First().EarSide is { } firstEarSide && AuditoryBrainstemResponseList.Any(abr => abr.EarSide != firstEarSide)
                ? EarSide.Binaural
                : firstEarSide
            : EarSide.Undefined;

        [System.Xml.Serialization.XmlIgnore]
        public bool? ShowsEarSidesInterchanged => null;

        /// <summary>
        /// Incomplete outranks everything, then all-Pass gives Pass, otherwise Fail. For example
        /// Pass, Fail → Fail, and Pass, Incomplete, Fail → Incomplete. A null or empty list gives
        /// Undefined.
        /// </summary>
        public MeasurementStatus Result => AuditoryBrainstemResponseList?.Any() == true
            ? AuditoryBrainstemResponseList.Any(abr => abr.Result == MeasurementStatus.Incomplete) is false
                ? AuditoryBrainstemResponseList.All(abr => abr.Result == MeasurementStatus.Pass) ? MeasurementStatus.Pass : MeasurementStatus.Fail
                : MeasurementStatus.Incomplete
            : MeasurementStatus.Undefined;

        /// <summary>
        /// Takes the longest single response, not the sum: durations 30 and 45 give 45.
        /// </summary>
        public int Duration => AuditoryBrainstemResponseList?.Any() == true
            ? AuditoryBrainstemResponseList.Max(abr => abr.Duration) : 0;

        public AuditoryBrainstemResponse[] AuditoryBrainstemResponseList { get; set; }

        /// <summary>
        /// Marked XmlIgnore so the same data is not written twice.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IEnumerable<AuditoryBrainstemResponse> AuditoryBrainstemResponses => AuditoryBrainstemResponseList;

        public bool HasData<T>() where T : IMeasurements
        {
            return this is T && AuditoryBrainstemResponseList?.Any() == true;
        }

        public bool HasData<T>(EarSide earSide) where T : IMeasurements
        {
            // Both needs separate Right and Left entries; responses tagged with any other side do
            // not satisfy it.
            if (earSide == EarSide.Both)
                return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);

            return this is T && (AuditoryBrainstemResponseList?.Any(abr => abr.EarSide == earSide) == true);
        }

        public void Merge(IMeasurements measurements)
        {
            // Only ABR measurements can be merged; any other kind throws.
            if (!(measurements is IAbrMeasurements abrMeasurements))
                throw new NotImplementedException();

            // A null incoming set leaves the list unchanged. Otherwise its entries are appended
            // after the existing ones, a null own list counts as empty, and duplicates are kept (2
            // + 3 entries → 5).
            if (abrMeasurements.AuditoryBrainstemResponses != null)
                AuditoryBrainstemResponseList = (AuditoryBrainstemResponseList ?? Array.Empty<AuditoryBrainstemResponse>()).Concat(abrMeasurements.AuditoryBrainstemResponses).ToArray();
        }

        public void UpdateFrom(IDeviceConfiguration deviceConfiguration)
        {
            throw new NotSupportedException();
        }
    }
}
