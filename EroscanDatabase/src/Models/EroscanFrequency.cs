/*
 * Maps rows of the Frequencies table of an EroScan database for linq2db: the values of one test
 * frequency of the measurement with the given MeasurementId, levels in dB. Result is "P" for pass
 * and "F" for refer.
 */
using LinqToDB.Mapping;

namespace EroscanDatabase.Models
{
    [Table(Name = "Frequencies")]
    public class EroscanFrequency
    {
        [PrimaryKey]
        [Identity]
        [Column(Name = "Id")]
        public int Id { get; set; }

        [Column(Name = "MeasurementId")]
        public int MeasurementId { get; set; }

        [Column(Name = "Frequency")]
        public double Frequency { get; set; }

        [Column(Name = "DistortionProduct")]
        public double? DistortionProduct { get; set; }

        [Column(Name = "NoiseFloor")]
        public double? NoiseFloor { get; set; }

        [Column(Name = "SNR")]
        public double? SignalToNoiseRatio { get; set; }

        [Column(Name = "P1")]
        public int? SoundPressureLevel1 { get; set; }

        [Column(Name = "P2")]
        public int? SoundPressureLevel2 { get; set; }

        [Column(Name = "PercentBlockAccept")]
        public int? NumberOfBlockAcceptedPercent { get; set; }

        [Column(Name = "Result")]
        public string Result { get; set; }
    }
}
