/*
 * Sorts speech test types into word-recognition-like ones (the plain and aided WRS, Words and
 * Numbers tests) and all others. Both overloads give the same answer, because the AppLibEnum one
 * unwraps the value first.
 */
using System.Reflection;
using ZALNERO.Common;

namespace Dratelio.Paris.InterfaceTypes
{
  public static class SpeechTestTypeExtensionMethods
  {
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public static bool IsWrsLike(this SpeechTestType speechTestType)
    {
      switch (speechTestType)
      {
        case SpeechTestType.WRS:
        case SpeechTestType.WrsAided:
        case SpeechTestType.Words:
        case SpeechTestType.WordsAided:
        case SpeechTestType.Numbers:
        case SpeechTestType.NumbersAided:
          {
            return true;
          }
        case SpeechTestType.SRT:
        case SpeechTestType.SrtAided:
        case SpeechTestType.MCL:
        case SpeechTestType.UCL:
        case SpeechTestType.QuickSin:
          {
            return false;
          }
      }

      // A value outside both case lists logs an error and returns false rather than throwing, so
      // the replacement checks that call this still get an answer.
      log.Error("Unknown speech test type.");
      return false;
    }

    public static bool IsWrsLike(this Common.Communication.AppLibEnum<SpeechTestType> speechTestType)
    {
      return speechTestType.Unwrap().IsWrsLike();
    }
  }
}
