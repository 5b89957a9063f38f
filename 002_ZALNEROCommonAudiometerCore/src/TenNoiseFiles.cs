/*
 * Holds built-in TEN masking-noise recordings keyed by headphone type and reports which types have
 * one. LoadTenNoise must run before the queries; until then no type is supported and GetTenNoise
 * throws.
 */
using System.IO;
using ZALNERO.Common.AudiometerCore.ResourceData;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore {
    public static class TenNoiseFiles {
        /// <summary>
        /// Several transducer types can map to the same Stream instance, so they share one read
        /// position.
        /// </summary>
        static readonly SimpleDictionary<TransducerType, Stream> TenNoiseStreams = new SimpleDictionary<TransducerType, Stream>();

        public static void LoadTenNoise() {
            AddTenNoise(WaveResources.TEN_TDH39, TransducerType.TDH39);
            AddTenNoise(WaveResources.TEN_TDH50, TransducerType.TDH50P, TransducerType.TDH50FB);
            AddTenNoise(WaveResources.TEN_DD45, TransducerType.DD45, TransducerType.SennheiserHDA200_8000);
            AddTenNoise(WaveResources.TEN_EAR3A, TransducerType.ER3A, TransducerType.ER3A250, TransducerType.ER3A500, TransducerType.ER3A1000,
                TransducerType.ER4BNoise, TransducerType.ER4BNoise250, TransducerType.ER4BNoise500, TransducerType.ER4BNoise1000);
            AddTenNoise(WaveResources.TEN_DD450, TransducerType.DD450, TransducerType.SennheiserHDA200_8000);
            AddTenNoise(WaveResources.TEN_DD65v2, TransducerType.DD65);
        }

        public static bool TenNoiseSupported { get { return TenNoiseStreams.Count > 0; } }
        public static bool IsTenNoiseTransducerTypeSupported(TransducerType transducerType) { return TenNoiseStreams.ContainsKey(transducerType); }

        /// <summary>
        /// Does not check support. Returns a new array on each call: 250 to 8000 for
        /// SennheiserHDA200_8000 and DD450, otherwise 500 to 4000.
        /// </summary>
        public static int[] FindStimuliFrequencyRange(TransducerType transducerType) {
            return transducerType == TransducerType.SennheiserHDA200_8000 || transducerType == TransducerType.DD450 ?
                new[] { 250, 8000 } : new[] { 500, 4000 };
        }

        public static Stream GetTenNoise(TransducerType transducerType) {
            Stream result;
            // Unsupported or not-yet-loaded types throw NotSupportedException naming the type.
            if (!TenNoiseStreams.TryGetValue(transducerType, out result))
                throw new System.NotSupportedException("TEN noise is not supported on " + transducerType);

            return result;
        }

        static void AddTenNoise(byte[] data, params TransducerType[] transducerTypes) {
            // A missing resource is skipped, which leaves its transducer types unsupported.
            if (data == null) return;
            var stream = new MemoryStream(data);
            foreach (var transducerType in transducerTypes)
                TenNoiseStreams.Add(transducerType, stream);
        }
    }
}
