/*
 * Builder contract for audiometry data: device information plus one array per test kind, each Add
 * returning IAudiometryBuilder so calls chain, after which GetTestData from ITestDataProvider
 * yields the ITestData.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Device;

namespace DRATELIO.Common.TestData.Interface
{
    /// <summary>
    /// Interface for building audiometry test data.
    /// </summary>
    public interface IAudiometryBuilder : ITestDataProvider
    {
        IAudiometryBuilder AddDeviceInformation(DeviceInformation deviceInformation);

        IAudiometryBuilder AddToneAudiometryItems(Tone[] toneAudiometryItems);

        IAudiometryBuilder AddSpeechAudiometryItems(Speech[] speechAudiometryItems);

        IAudiometryBuilder AddQuickSinAudiometryItems(QuickSin[] quickSinAudiometryItems);

        IAudiometryBuilder AddSisiAudiometryItems(Sisi[] sisiAudiometryItems);

        IAudiometryBuilder AddAblbAudiometryItems(Ablb[] ablbAudiometryItems);

        IAudiometryBuilder AddMlbAudiometryItems(Mlb[] mlbAudiometryItems);

        IAudiometryBuilder AddToneDecayAudiometryItems(ToneDecay[] toneDecayAudiometryItems);

        IAudiometryBuilder AddLangenbeckAudiometryItems(Langenbeck[] langenbeckAudiometryItems);

        /// <summary>
        /// Unlike the other Add methods, this takes a single PureToneAverages object rather than an
        /// array.
        /// </summary>
        IAudiometryBuilder AddPureToneAverages(PureToneAverages pureToneAverages);
    }
}
