/*
 * The built-in ILTASS speech noise, played as internal sound.
 */
using System.IO;
using ZALNERO.Common.AudiometerCore.ResourceData;

namespace ZALNERO.Common.AudiometerCore
{
    internal static class IltassData
    {
        public static bool IsSupported => WaveResources.SN_ILTASS != null;

        /// <summary>
        /// A new stream over the sound on each call, so every player starts at its beginning.
        /// </summary>
        public static Stream Stream => new MemoryStream(WaveResources.SN_ILTASS);
    }
}
