/*
 * Holds one tone audiometry result at a single frequency, with its presented and masking signal
 * settings, and decides whether a new point supersedes a stored one.
 */
using ZALNERO.Common;

namespace Dratelio.Paris.InterfaceTypes
{
  public class ToneAudiometryMeasurementPoint : AudiometryMeasurementPoint, IStoreableMeasurementPoint
  {
    public Common.Communication.AppLibEnum<ToneTestType> ToneTestType;
    public int Frequency;
    public Common.Communication.AppLibEnum<ToneSignalType> ToneSignalType;

    public Common.Communication.AppLibEnum<EarSide> EarSide;
    public bool IsBinaural;

    public bool IsPositiveResponse;

    public Common.Communication.AppLibEnum<Transducer> Transducer;

    public int Level;

    public Common.Communication.AppLibEnum<Signal> Signal;

    public bool IsMasked;
    public Common.Communication.AppLibEnum<Transducer> MaskingTransducer;
    public int MaskingLevel;
    public Common.Communication.AppLibEnum<Signal> MaskingSignal;

    public ResultEarSide ResultEarSide
    {
      get
      {
        return EarSide.ToResultEarSide(IsBinaural);
      }
    }

    public ToneAudiometryMeasurementPoint()
    { }

    /// <summary>
    /// One point replaces another only if both are tone points with the same test type, Frequency
    /// and result ear side. Transducer must also match, but only for HL tests, and Signal is never
    /// compared. Example: two HL points at Frequency 1000 on the same ear that differ only in
    /// Transducer return false, while the same pair under any other test type returns true.
    /// </summary>
    public bool ShouldReplace(IStoreableMeasurementPoint other, AudiometryTestType audiometryTestType)
    {
      var that = other as ToneAudiometryMeasurementPoint;
      if (that == null)
      {
        return false;
      }
      if (ToneTestType != that.ToneTestType)
      {
        return false;
      }
      if (Frequency != that.Frequency)
      {
        return false;
      }
      if (ResultEarSide != that.ResultEarSide)
      {
        return false;
      }
      if (InterfaceTypes.ToneTestType.HL == ToneTestType && Transducer != that.Transducer)
      {
        return false;
      }
      return true;
    }

    EarSide IStoreableMeasurementPoint.EarSide { get { return EarSide.Unwrap(); } }
    bool IStoreableMeasurementPoint.IsBinaural { get { return IsBinaural; } }
  }
}
