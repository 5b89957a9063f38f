/*
 * Maps rows of the source database's Test table for linq2db. Every value column is nullable; the
 * converters turn missing numbers into zero and missing codes into Unknown or Invalid members. The
 * text Patient column is matched against a patient number or an OID string, and frequency rows
 * refer to Oid through their TestBase column.
 */
using LinqToDB.Mapping;
using System;

namespace EtymoticDatabase.Models
{
    [Table(Name = "Test")]
    public class EtymoticMeasurement
    {
        [PrimaryKey]
        [Identity]
        [Column(Name = "OID")]
        public int? Oid { get; set; }

        [Column(Name = "Ear")]
        public string EarSide { get; set; }

        [Column(Name = "Notes")]
        public string Description { get; set; }

        [Column(Name = "NumberFrequencies")]
        public int? NumberFrequencies { get; set; }

        [Column(Name = "Patient")]
        public string PatientOid { get; set; }

        [Column(Name = "PassFreq")]
        public int? PassFrequencies { get; set; }

        [Column(Name = "PassSNR")]
        public int? PassSignalToNoiseRatio { get; set; }

        [Column(Name = "ProtocolName")]
        public string ProtocolName { get; set; }

        [Column(Name = "RecordVersion")]
        public int? RecordVersion { get; set; }

        [Column(Name = "Tavg")]
        public int? AveragingTime { get; set; }

        [Column(Name = "TestDate")]
        public DateTime? TestDate { get; set; }

        [Column(Name = "TestOutcome")]
        public int? Result { get; set; }
    }
}
