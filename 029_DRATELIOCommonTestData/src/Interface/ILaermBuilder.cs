/*
 * Adds AddLaerm to IAudiometryBuilder and re-declares two Add methods returning ILaermBuilder to
 * keep chains typed.
 */
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Laerm;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Interface for building Laerm test data.
    /// </summary>
    public interface ILaermBuilder : IAudiometryBuilder
    {
        /// <summary>
        /// Because new hides the base signature, an implementer must supply both versions.
        /// </summary>
        new ILaermBuilder AddDeviceInformation(DeviceInformation deviceInformation);

        new ILaermBuilder AddToneAudiometryItems(Audiometry.Tone[] toneAudiometryItems);

        ILaermBuilder AddLaerm(LaermBase laerm);
    }
}
