/*
 * Holds one measurement set's otoacoustic emission records and derives summaries from them:
 * overall ear side, shared protocol, combined status, and whether data exists for a type or ear.
 * Only OtoacousticEmissionList is written to XML. The other members are marked XmlIgnore and
 * recomputed from that array on every read. Merge grows the array with another set's records.
 */
using System.Linq;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Data.TestDataLib.Oae;

namespace DRATELIO.Data.TestDataLib.XML.Structure
{
    public class OaeMeasurements : Measurements, IOaeMeasurements
    {
        /// <summary>
        /// Undefined unless a DP or TE entry exists. Otherwise this is the first entry's side if
        /// every entry shares it, else Both. For example, Left, Left gives Left, and Left, Right
        /// gives Both.
        /// </summary>
        public EarSide EarSide =>
            HasDpOae || HasTeOae
                ? OtoacousticEmissionList.All(dpOae =>
                    OtoacousticEmissionList[0].EarSide == dpOae.EarSide)
                    ? OtoacousticEmissionList[0].EarSide
                    : EarSide.Both
                : EarSide.Undefined;

        [XmlIgnore]
        public bool? ShowsEarSidesInterchanged => null;

        public OtoacousticEmission[] OtoacousticEmissionList { get; set; }

        [XmlIgnore]
        public System.Collections.Generic.IEnumerable<OtoacousticEmission> OtoacousticEmissions =>
            OtoacousticEmissionList;

        /// <summary>
        /// A null or empty list gives no groups, and a mix of protocols gives several, so both
        /// cases return Undefined.
        /// </summary>
        [XmlIgnore]
        public OaeProtocolType ProtocolType =>
            OtoacousticEmissionList?.GroupBy(m => m.ProtocolType).Count() == 1
                ? OtoacousticEmissionList[0].ProtocolType
                : OaeProtocolType.Undefined;

        [XmlIgnore]
        public bool HasModifiedProtocols => OtoacousticEmissionList?.Any(m => m.IsProtocolModified) ?? false;

        [XmlIgnore]
        public bool HasDpOae => OtoacousticEmissionList?.Any(m => m.Type == OaeSimpleType.DP) ?? false;

        [XmlIgnore]
        public bool HasTeOae => OtoacousticEmissionList?.Any(m => m.Type == OaeSimpleType.TE) ?? false;

        [XmlIgnore]
        public MeasurementStatus? Status
        {
            get
            {
                if (!(HasDpOae | HasTeOae))
                {
                    return null;
                }

                if (OtoacousticEmissionList.Any(p => MeasurementStatus.Fail == p.Result))
                {
                    return MeasurementStatus.Fail;
                }

                if (OtoacousticEmissionList.Any(p => MeasurementStatus.Error == p.Result))
                {
                    return MeasurementStatus.Error;
                }

                if (OtoacousticEmissionList.Any(p => MeasurementStatus.NoFitError == p.Result))
                {
                    return MeasurementStatus.NoFitError;
                }

                if (OtoacousticEmissionList.Any(p => MeasurementStatus.Noisy == p.Result))
                {
                    return MeasurementStatus.Noisy;
                }

                if (OtoacousticEmissionList.All(p => MeasurementStatus.Pass == p.Result))
                {
                    return MeasurementStatus.Pass;
                }

                return MeasurementStatus.Undefined;

            }
        }


        public virtual bool HasData<T>() where T : IMeasurements
        {
            var b = this is T;
            return b && (HasDpOae || HasTeOae);
        }

        /// <summary>
        /// For Both, Right and Left each need their own entry, since sides are compared exactly.
        /// Unlike the overload without a side, any entry type counts here.
        /// </summary>
        public virtual bool HasData<T>(EarSide earSide) where T : IMeasurements
        {
            if (EarSide.Both == earSide)
            {
                return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);
            }

            return (this is T) && (OtoacousticEmissionList?.Length ?? 0) > 0 &&
                   OtoacousticEmissionList.Any(t => earSide == t.EarSide);
        }

        /// <summary>
        /// Builds a new array with this set's records first, treating a null list as empty. A null
        /// incoming sequence changes nothing, and duplicates are kept.
        /// </summary>
        public void Merge(IMeasurements measurements)
        {
            if (!(measurements is IOaeMeasurements oaeMeasurements))
            {
                throw new System.NotImplementedException("only IOaeMeasurements can be merged");
            }

            if (oaeMeasurements.OtoacousticEmissions != null)
            {
                OtoacousticEmissionList =
                    (OtoacousticEmissionList ?? new OtoacousticEmission[0])
                    .Concat(oaeMeasurements.OtoacousticEmissions).ToArray();
            }
        }
    }
}
