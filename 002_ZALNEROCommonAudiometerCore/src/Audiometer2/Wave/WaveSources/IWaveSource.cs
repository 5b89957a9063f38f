/*
 * Wave data as interleaved 16-bit samples for the player's buffers.
 */
namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave.WaveSources
{
    internal interface IWaveSource
    {
        int RemainingSamples { get; }

        /// <summary>
        /// Fills the destination from the start and returns how much it filled; 0 at the end.
        /// </summary>
        int Read(short[] destination);
    }
}
