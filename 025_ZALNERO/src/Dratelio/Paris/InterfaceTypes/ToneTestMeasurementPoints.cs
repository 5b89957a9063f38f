/*
 * Defines stored results for several single-ear tone tests and one test with a level for each ear.
 * Each type decides in ShouldReplace whether it stands for the same measurement as another stored
 * point. The other point must first be the same class, and then certain key fields must match:
 * frequency and result ear for most types, and frequency plus both ear levels for the two-ear
 * type. The test type argument is ignored throughout, and every result ear other than Right is
 * reported as Left.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
    public class ToneDecayMeasurementPoint : IStoreableMeasurementPoint
    {
        public ToneDecayMeasurementPoint()
        {
        }

        /// <summary>
        /// Copies the other point. Durations keeps its own list and receives the other point's
        /// values, so later edits to either list leave the other unchanged. other must not be null.
        /// </summary>
        public ToneDecayMeasurementPoint(ToneDecayMeasurementPoint other)
        {
            ToneDecayResult = other.ToneDecayResult;
            ResultEarSide = other.ResultEarSide;
            Frequency = other.Frequency;
            BaseLevel = other.BaseLevel;
            Increment = other.Increment;
            Transducer = other.Transducer;
            Durations.AddRange(other.Durations);
        }

        #region InterfaceTypes
        public AppLibEnum<ToneDecayResult> ToneDecayResult;
        public AppLibEnum<ResultEarSide> ResultEarSide;
        public int Frequency;
        public int BaseLevel;
        public int Increment;
        public AppLibEnum<Transducer> Transducer;

        /// <summary>
        /// Initialized here so that the copy constructor and callers can add to it without a null
        /// check.
        /// </summary>
        public System.Collections.Generic.List<int> Durations = new System.Collections.Generic.List<int>();
        #endregion

        #region IStoreableMeasurementPoint

        /// <summary>
        /// Only frequency and result ear are compared. A point at 1000 on the right ear with base
        /// level 40 therefore matches one at 1000 right with base level 60, even if increment,
        /// transducer or durations differ.
        /// </summary>
        public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
        {
            var otherTypedStoreableMp = other as ToneDecayMeasurementPoint;
            if (null == otherTypedStoreableMp)
                return false;

            if (Frequency != otherTypedStoreableMp.Frequency)
                return false;

            if (ResultEarSide != otherTypedStoreableMp.ResultEarSide)
                return false;

            return true;
        }

        #endregion

        #region Derived

        /// <summary>
        /// Every ResultEarSide value other than Right maps to Left.
        /// </summary>
        public EarSide EarSide => ResultEarSide == InterfaceTypes.ResultEarSide.Right ? EarSide.Right : EarSide.Left;

        public bool IsBinaural => false;
        #endregion
    }

    public class LangenbeckMeasurementPoint : IStoreableMeasurementPoint
    {
        #region InterfaceTypes
        public int Frequency;
        public AppLibEnum<ResultEarSide> ResultEarSide;
        public int Level;
        public int MaskingLevel;
        public bool IsPositiveResponse;
        public AppLibEnum<ToneSignalType> ToneSignalType;
        public AppLibEnum<Transducer> Transducer;
        #endregion

        #region IStoreableMeasurementPoint

        /// <summary>
        /// Uses the same key as the tone decay point, so level, masking level, response and signal
        /// type do not prevent a match.
        /// </summary>
        public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
        {
            var otherTypedStoreableMp = other as LangenbeckMeasurementPoint;
            if (null == otherTypedStoreableMp)
            {
                return false;
            }

            if (Frequency != otherTypedStoreableMp.Frequency)
            {
                return false;
            }

            if (ResultEarSide != otherTypedStoreableMp.ResultEarSide)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Derived

        public EarSide EarSide => ResultEarSide == InterfaceTypes.ResultEarSide.Right ? EarSide.Right : EarSide.Left;

        public bool IsBinaural => false;
        #endregion
    }

    public class SisiMeasurementPoint : IStoreableMeasurementPoint
    {
        #region InterfaceTypes
        public AppLibEnum<ResultEarSide> ResultEarSide;
        public int Frequency;
        public AppLibEnum<Transducer> Transducer;
        public int Level;
        public int GivenCount;
        public int RecognizedCount;
        public int Percentage;
        #endregion

        #region IStoreableMeasurementPoint

        /// <summary>
        /// Counts, percentage, level and transducer are not compared, so points that differ only in
        /// those still match.
        /// </summary>
        public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
        {
            var otherTypedStoreableMp = other as SisiMeasurementPoint;
            if (null == otherTypedStoreableMp)
                return false;

            if (Frequency != otherTypedStoreableMp.Frequency)
                return false;

            if (ResultEarSide != otherTypedStoreableMp.ResultEarSide)
                return false;

            return true;
        }

        #endregion

        #region Derived

        public EarSide EarSide => ResultEarSide == InterfaceTypes.ResultEarSide.Right ? EarSide.Right : EarSide.Left;

        public bool IsBinaural => false;
        #endregion
    }

    public class AblbMeasurementPoint : IStoreableMeasurementPoint
    {
        #region InterfaceTypes
        public int Frequency;
        public int RightEarLevel;
        public int LeftEarLevel;
        public AppLibEnum<Transducer> RightEarTransducer;
        public AppLibEnum<Transducer> LeftEarTransducer;
        #endregion

        #region IStoreableMeasurementPoint
        /// <summary>
        /// Matches on frequency plus both ear levels, but not on transducers. For example, 1000
        /// with right 40 and left 50 matches another 1000/40/50 but not 1000/40/55.
        /// </summary>
        public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
        {
            var otherTypedStoreableMp = other as AblbMeasurementPoint;
            if (null == otherTypedStoreableMp)
                return false;

            if (Frequency != otherTypedStoreableMp.Frequency)
                return false;

            if (RightEarLevel != otherTypedStoreableMp.RightEarLevel)
                return false;

            if (LeftEarLevel != otherTypedStoreableMp.LeftEarLevel)
                return false;

            return true;
        }
        #endregion

        #region Derived
        /// <summary>
        /// There is no single result ear, so EarSide is fixed to Left whatever levels were set.
        /// </summary>
        EarSide IStoreableMeasurementPoint.EarSide => EarSide.Left;

        bool IStoreableMeasurementPoint.IsBinaural => false;
        #endregion
    }
}
