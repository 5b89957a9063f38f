/*
 * Holds the pressure and volume bounds of a normative region for impedance results.
 */
namespace DRATELIO.Data.TestDataLib.Impedance.AdvancedData
{
    public class NormativeBox
    {
        public int MaxPressure { get; set; }
        public double MaxVolume { get; set; }
        public int MinPressure { get; set; }
        public double MinVolume { get; set; }
    }
}
