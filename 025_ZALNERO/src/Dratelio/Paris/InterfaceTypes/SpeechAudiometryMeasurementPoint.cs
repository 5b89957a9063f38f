/*
 * Holds one speech audiometry result, with the presented and masking signal settings and the word
 * recognition counts, and decides whether a new point supersedes a stored one. ShouldReplace
 * compares only the fields that identify the same measurement for a given test type, while Equals
 * compares every field declared here. ResultEarSide combines EarSide with IsBinaural, so the
 * replacement check treats a binaural point and a one-sided point as different slots.
 */
using System;
using System.Xml.Serialization;
using ZALNERO.Common;

namespace Dratelio.Paris.InterfaceTypes
{
  public class SpeechAudiometryMeasurementPoint : AudiometryMeasurementPoint, IEquatable<SpeechAudiometryMeasurementPoint>, IStoreableMeasurementPoint
  {
    public Common.Communication.AppLibEnum<SpeechTestType> SpeechTestType;

    public Common.Communication.AppLibEnum<EarSide> EarSide;
    public bool IsBinaural;

    public bool IsPositiveResponse;

    public Common.Communication.AppLibEnum<Transducer> Transducer;

    public int LevelHL;
    public int LevelSPL;

    public Common.Communication.AppLibEnum<Signal> Signal;

    public Common.Communication.AppLibEnum<SimpleFilterType> FilterType;   
    public int WordRecognitionPercentage;
    public int WordRecognitionTotalWordCount;
    public int WordRecognitionRecognizedWordCount;

    public bool IsMasked;
    public Common.Communication.AppLibEnum<Transducer> MaskingTransducer;
    public int MaskingLevelHL;
    public int MaskingLevelSPL;
    public Common.Communication.AppLibEnum<Signal> MaskingSignal;
    public Common.Communication.AppLibEnum<SimpleFilterType> MaskingFilterType;

    public string TestName;
    public string TestGroupName;

    public ResultEarSide ResultEarSide
    {
      get
      {
        return EarSide.ToResultEarSide(IsBinaural);
      }
    }

    public SpeechAudiometryMeasurementPoint()
    { }

    /// <summary>
    /// These explicit interface members expose the unwrapped enum, while the public field stays an
    /// AppLibEnum.
    /// </summary>
    EarSide IStoreableMeasurementPoint.EarSide { get { return EarSide.Unwrap(); } }
    bool IStoreableMeasurementPoint.IsBinaural { get { return IsBinaural; } }

    /// <summary>
    /// Returns false for a point of another type, a different speech test or a different result ear
    /// side. Further keys depend on the test: Signal must match unless audiometryTestType is
    /// Freiburger, LevelHL must match for WRS-like tests, and Transducer must match for SRT,
    /// SrtAided and WRS-like tests. Example: two WRS points on the same ear and signal at LevelHL
    /// 50 and 65 return false. MCL, UCL and QuickSin points match on test, ear and, outside
    /// Freiburger, signal only.
    /// </summary>
    public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
    {
      var that = other as SpeechAudiometryMeasurementPoint;
      if (that == null)
      {
        return false;
      }
      if (SpeechTestType != that.SpeechTestType)
      {
        return false;
      }
      if (ResultEarSide != that.ResultEarSide)
      {
        return false;
      }
      if (AudiometryTestType.Freiburger != audiometryTestType && Signal != that.Signal)
      {
        return false;
      }
      if (SpeechTestType.IsWrsLike() && LevelHL != that.LevelHL)
      {
        return false;
      }
      if (InterfaceTypes.SpeechTestType.SRT == this.SpeechTestType || InterfaceTypes.SpeechTestType.SrtAided == this.SpeechTestType || this.SpeechTestType.IsWrsLike())
      {
        if (Transducer != that.Transducer)
        {
          return false;
        }
      }
      return true;
    }

    public bool Equals(SpeechAudiometryMeasurementPoint other)
    {
      return other != null
        && SpeechTestType == other.SpeechTestType
        && EarSide == other.EarSide
        && IsBinaural == other.IsBinaural
        && IsPositiveResponse == other.IsPositiveResponse
        && Transducer == other.Transducer
        && LevelHL == other.LevelHL
        && LevelSPL == other.LevelSPL
        && Signal == other.Signal
        && FilterType == other.FilterType
        && WordRecognitionPercentage == other.WordRecognitionPercentage
        && WordRecognitionTotalWordCount == other.WordRecognitionTotalWordCount
        && WordRecognitionRecognizedWordCount == other.WordRecognitionRecognizedWordCount
        && IsMasked == other.IsMasked
        && MaskingTransducer == other.MaskingTransducer
        && MaskingLevelHL == other.MaskingLevelHL
        && MaskingLevelSPL == other.MaskingLevelSPL
        && MaskingSignal == other.MaskingSignal
        && MaskingFilterType == other.MaskingFilterType
        && TestName == other.TestName
        && TestGroupName == other.TestGroupName;
    }
  }
}
