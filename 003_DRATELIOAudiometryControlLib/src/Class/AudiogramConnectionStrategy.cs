/*
 * Decides whether two audiogram points, each given as a data set and an item index, are drawn as
 * connected. The first item's own connection strategy is asked first, and a refusal there ends the
 * check. For a left or right bone-conduction series, the pair is also left unconnected when both
 * data sets have an air measurement matching their bone value. A shared NotConnected strategy
 * refuses every pair.
 */
using System.ComponentModel;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.Class
{
    public class AudiogramConnectionStrategy : IConnectionStrategy<(AudiogramData, int)>
    {
        public static IConnectionStrategy<(AudiogramData, int)> NotConnected => NotConnectedStrategy.Get();

        public AudiogramConnectionStrategy(EarSide earSide, bool boneConduction)
        {
            EarSide = earSide;
            IsBoneConduction = boneConduction;
        }

        public bool IsBoneConduction { get; }

        public EarSide EarSide { get; }

        public bool AreItemsConnected((AudiogramData, int) tuple1, (AudiogramData, int) tuple2)
        {
            var (audiogramData1, index1) = tuple1;
            var (audiogramData2, index2) = tuple2;
            var strategy = audiogramData1[index1].ConnectionStrategy;

            // Only the first item's strategy is consulted; if it refuses, ear side and conduction
            // type are never checked.
            if (!strategy.AreItemsConnected(audiogramData1[index1], audiogramData2[index2]))
                return false;

            switch (this.EarSide)
            {
                // When a guard fails, the case does not match, so left or right pairs with a gap,
                // and every air-conduction left or right pair, reach return true.
                case EarSide.Left when IsBoneConduction && HasNoAirBoneGaps(EarSide.Left, audiogramData1, audiogramData2):
                case EarSide.Right when IsBoneConduction && HasNoAirBoneGaps(EarSide.Right, audiogramData1, audiogramData2):
                    return false;
                // Binaural and Invalid throw, but only after the item strategy has reported a
                // connection.
                case EarSide.Binaural:
                case EarSide.Invalid:
                    throw new InvalidEnumArgumentException(nameof(EarSide));
            }

            return true;
        }

        private class NotConnectedStrategy : IConnectionStrategy<(AudiogramData, int)>
        {
            private static NotConnectedStrategy m_instance;

            public bool AreItemsConnected((AudiogramData, int) tuple1, (AudiogramData, int) tuple2)
            {
                return false;
            }

            /// <summary>
            /// The instance is created on the first call and reused on every later call.
            /// </summary>
            public static NotConnectedStrategy Get() => m_instance ?? (m_instance = new NotConnectedStrategy());
        }

        private bool HasNoAirBoneGaps(EarSide earSide, AudiogramData data1, AudiogramData data2)
        {
            var acIndex1 = earSide == EarSide.Left ? data1.LeftAcIndex : data1.RightAcIndex;
            var ipIndex1 = earSide == EarSide.Left ? data1.LeftIpIndex : data1.RightIpIndex;
            var bcIndex1 = earSide == EarSide.Left ? data1.LeftBcIndex : data1.RightBcIndex;
            var bacIndex1 = data1.BinauralAcIndex;
            var bipIndex1 = data1.BinauralIpIndex;

            var acIndex2 = earSide == EarSide.Left ? data2.LeftAcIndex : data2.RightAcIndex;
            var ipIndex2 = earSide == EarSide.Left ? data2.LeftIpIndex : data2.RightIpIndex;
            var bcIndex2 = earSide == EarSide.Left ? data2.LeftBcIndex : data2.RightBcIndex;
            var bacIndex2 = data2.BinauralAcIndex;
            var bipIndex2 = data2.BinauralIpIndex;

            // Returns true on the first air measure (ear AC, ear IP, binaural AC, binaural IP)
            // found in both sets with a response in each and equal to that set's bone value; -1
            // marks an absent measure.
            foreach (var airIndex in new[] { (acIndex1, acIndex2), (ipIndex1, ipIndex2), (bacIndex1, bacIndex2), (bipIndex1, bipIndex2) })
            {
                if (airIndex.Item1 != -1 && data1.AudiogramItems[airIndex.Item1].Status != ToneAudiometryStatus.NoResponse
                                         && airIndex.Item2 != -1 && data2.AudiogramItems[airIndex.Item2].Status != ToneAudiometryStatus.NoResponse
                                         && data1.AudiogramItems[airIndex.Item1].Value == data1.AudiogramItems[bcIndex1].Value
                                         && data2.AudiogramItems[airIndex.Item2].Value == data2.AudiogramItems[bcIndex2].Value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
