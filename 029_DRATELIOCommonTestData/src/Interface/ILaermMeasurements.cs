using DRATELIO.Common.TestData.Laerm;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Interface for laerm measurements.
    /// </summary>
    public interface ILaermMeasurements : IAudiometryMeasurements
    {
        /// <summary>
        /// The laerm container (audiometric plus subjective data and configuration).
        /// </summary>
        LaermBase Laerm { get; }
    }
}
