/*
 * Defines a model that holds a list of level points, and a two-channel result type. The model is
 * compared with another point by point in order. Each point compares its two levels, its origin
 * index and its list of origin points. The two-channel result matches another stored point only
 * when the ear, both frequencies and both levels agree.
 */
using Dratelio.Common.Communication;
using System.Collections.Generic;
using System.Linq;

namespace Dratelio.Paris.InterfaceTypes
{
    public class FreiburgerSrtModel : System.IEquatable<FreiburgerSrtModel>
    {
        public List<FreiburgerNumbersMeasurementPoint> Values = new System.Collections.Generic.List<FreiburgerNumbersMeasurementPoint>();

        /// <summary>
        /// Order matters, so the same points in a different order are not equal. A null other, or a
        /// list of a different length, returns false before any element is compared.
        /// </summary>
        public bool Equals(FreiburgerSrtModel other)
        {
            if (other == null || Values.Count != other.Values.Count)
                return false;

            for (var i = 0; i < Values.Count; i++)
            {
                // This calls the typed Equals overload, because Values holds
                // FreiburgerNumbersMeasurementPoint. A null element on this side throws
                // NullReferenceException.
                if (!Values[i].Equals(other.Values[i]))
                    return false;
            }

            return true;
        }
    }

    public class FreiburgerNumbersMeasurementPoint : System.IEquatable<FreiburgerNumbersMeasurementPoint>
    {
        public double LevelHL;
        public double LevelSPL;
        public int OriginIndex;
        public System.Collections.Generic.List<SpeechAudiometryMeasurementPoint> OriginPoints = new System.Collections.Generic.List<SpeechAudiometryMeasurementPoint>();

        public bool Equals(FreiburgerNumbersMeasurementPoint other)
        {
            // Levels are compared with exact double equality, so 40.0 and 40.0000001 differ.
            // SequenceEqual compares origin points in order, using the default equality of
            // SpeechAudiometryMeasurementPoint.
            return other != null
                && LevelHL == other.LevelHL
                && LevelSPL == other.LevelSPL
                && OriginIndex == other.OriginIndex
                && OriginPoints.SequenceEqual(other.OriginPoints);
        }
    }

    public class MlbMeasurementPoint : IStoreableMeasurementPoint
    {
        #region InterfaceTypes
        public AppLibEnum<ResultEarSide> ResultEarSide;
        public int Channel1Frequency;
        public int Channel2Frequency;
        public int Channel1Level;
        public int Channel2Level;
        public AppLibEnum<Transducer> Channel1Transducer;
        public AppLibEnum<Transducer> Channel2Transducer;
        #endregion

        #region IStoreableMeasurementPoint
        /// <summary>
        /// All five keys must agree, but transducers are not compared. For example, right ear
        /// 500/1000 at 30/45 matches only another right ear 500/1000 at 30/45.
        /// </summary>
        public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
        {
            var otherTypedStoreableMp = other as MlbMeasurementPoint;
            if (null == otherTypedStoreableMp)
                return false;

            if (ResultEarSide != otherTypedStoreableMp.ResultEarSide)
                return false;

            if (Channel1Frequency != otherTypedStoreableMp.Channel1Frequency)
                return false;

            if (Channel2Frequency != otherTypedStoreableMp.Channel2Frequency)
                return false;

            if (Channel1Level != otherTypedStoreableMp.Channel1Level)
                return false;

            if (Channel2Level != otherTypedStoreableMp.Channel2Level)
                return false;

            return true;
        }
        #endregion

        #region Derived
        /// <summary>
        /// Every ResultEarSide value other than Right maps to Left.
        /// </summary>
        EarSide IStoreableMeasurementPoint.EarSide =>
            ResultEarSide == InterfaceTypes.ResultEarSide.Right ? EarSide.Right : EarSide.Left;

        bool IStoreableMeasurementPoint.IsBinaural => false;
        #endregion
    }
}
