/*
 * Holds one audiometry threshold point: its frequency, optional intensity and masked intensity,
 * heard status, and presentation and signal type.
 */
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Audiometry
{
    public class Threshold
    {
        #region properties

        public int? IntensityMasked { get; set; }
        public int Frequency { get; set; }
        
        public int? Intensity { get; set; }
        
        #endregion
        
        public ToneAudiometryStatus Status { get; set; }
        
        public PulseTypeEnum? PresentationType { get; set; }
        public InputTypesEnum SignalType { get; set; }
    }
}
