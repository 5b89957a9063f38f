/*
 * Maps rows of the Frequency table for linq2db, linked to a Test row through TestBase. The
 * converter divides the level columns DPTEEmissions, NF, SNR, P1 and P2 by 256. The Result column
 * is text in which only "P" is recognised, as a pass; every other value leaves the status null.
 */
using LinqToDB.Mapping;

namespace EtymoticDatabase.Models
{
    [Table(Name = "Frequency")]
    public class EtymoticFrequency
    {
        [PrimaryKey]
        [Identity]
        [Column(Name = "OID")]
        public int? Oid { get; set; }

        [Column(Name = "TestBase")]
        public int? MeasurementOid { get; set; }

        [Column(Name = "FrequencyValue")]
        public int? FrequencyValue { get; set; }

        [Column(Name = "DPTEEmissions")]
        public int? DistortionProduct { get; set; }

        [Column(Name = "SNR")]
        public int? SignalToNoiseRatio { get; set; }

        [Column(Name = "NF")]
        public int? NoiseFloor { get; set; }

        [Column(Name = "Result")]
        public string Status { get; set; }

        [Column(Name = "PercentBlockAccept")]
        public int? NumberOfBlockAcceptedPercent { get; set; }

        [Column(Name = "P1")]
        public int? SoundPressureLevel1 { get; set; }

        [Column(Name = "P2")]
        public int? SoundPressureLevel2 { get; set; }
    }
}
