/*
 * Maps rows of the Measurements table of an EroScan database for linq2db: one OAE test of the
 * patient with the given PatientNumber. Ear is "L", "R" or "B"; TestOutcome is 1 for pass and 0
 * for refer.
 */
using System;
using LinqToDB.Mapping;

namespace EroscanDatabase.Models
{
    [Table(Name = "Measurements")]
    public class EroscanMeasurement
    {
        [PrimaryKey]
        [Identity]
        [Column(Name = "Id")]
        public int Id { get; set; }

        [Column(Name = "PatientNumber")]
        public string PatientNumber { get; set; }

        [Column(Name = "TestDate")]
        public DateTime? TestDate { get; set; }

        [Column(Name = "Ear")]
        public string Ear { get; set; }

        [Column(Name = "ProtocolName")]
        public string ProtocolName { get; set; }

        [Column(Name = "TestOutcome")]
        public int? TestOutcome { get; set; }

        [Column(Name = "NumberFrequencies")]
        public int? NumberFrequencies { get; set; }

        [Column(Name = "PassFrequencies")]
        public int? PassFrequencies { get; set; }

        [Column(Name = "PassSNR")]
        public int? PassSignalToNoiseRatio { get; set; }

        [Column(Name = "AveragingTime")]
        public double? AveragingTime { get; set; }

        [Column(Name = "RecordVersion")]
        public int? RecordVersion { get; set; }

        [Column(Name = "Notes")]
        public string Notes { get; set; }
    }
}
