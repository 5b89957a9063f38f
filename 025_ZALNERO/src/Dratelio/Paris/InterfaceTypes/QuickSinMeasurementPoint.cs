/*
 * Stores one two-channel result, with per-channel arrays for ear side, transducer, level, signal
 * and filter, plus a single SNR loss and group name; it never counts as a replacement for a stored
 * point.
 */
namespace Dratelio.Paris.InterfaceTypes
{
    public class QuickSinMeasurementPoint : IStoreableMeasurementPoint
    {
        public int PrimaryChannel { get; set; }
        public EarSide[] EarSides { get; set; } = new EarSide[2];
        public Transducer[] Transducers { get; set; } = new Transducer[] { Transducer.None, Transducer.None };
        /// <summary>
        /// Both channel levels start at int.MinValue rather than 0, so an unset level can be told
        /// apart from a real zero.
        /// </summary>
        public int[] LevelHLs { get; set; } =
            new int[] { int.MinValue, int.MinValue };
        public Signal[] Signals_ { get; set; } = new Signal[2];
        public SimpleFilterType[] FilterTypes { get; set; } = new SimpleFilterType[2];
        public string TestGroupName { get; set; }
        public double SnrLoss { get; set; }
        public bool Binaural { get; set; }

        #region IStoreableMeasurementPoint
        public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
        {
            // Always false, whatever the other point or test type.
            return false;
        }
        #endregion

        #region Derived
        /// <summary>
        /// PrimaryChannel indexes EarSides, so with the default two-element array it must be 0 or
        /// 1; any other value throws IndexOutOfRangeException.
        /// </summary>
        EarSide IStoreableMeasurementPoint.EarSide => EarSides[PrimaryChannel];
        bool IStoreableMeasurementPoint.IsBinaural => Binaural;
        #endregion
    }
}
