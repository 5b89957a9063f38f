/*
 * Wraps another IAudiometerStandard and memoizes three of its lookups in ValueCache instances:
 * calibration info lists, single calibration values and max levels. The keys are small structs
 * built from the call arguments. Each cache is built around a private Read method that forwards to
 * the wrapped standard. Every other member passes straight through. Changing the current tone or
 * speech standard to a different name clears all three caches, because the cached answers were
 * read under the standard that was current at the time.
 */
using System.Collections.Generic;
using System.Linq;

using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration.Cache2
{
   public class AudiometerStandardCache2 : IAudiometerStandard
   {
      /// <summary>
      /// The wrapped standard; it answers every cache miss and every call that is not cached.
      /// </summary>
      private readonly IAudiometerStandard master;
      private readonly ValueCache<CalibrationInfosKey, IList<CalibrationInfo>> calibrationInfosCache;
      private readonly ValueCache<CalibrationInfoKey, CalibrationInfo> calibrationInfoCache;
      /// <summary>
      /// Values are nullable, so a frequency for which the wrapped standard returns no level reads
      /// as null instead of a default LevelInfo.
      /// </summary>
      private readonly ValueCache<MaxLevelKey, LevelInfo?> getMaxLevelCache;

      /// <summary>
      /// Each cache is built around the matching Read method below.
      /// </summary>
      public AudiometerStandardCache2(IAudiometerStandard master)
      {
         this.master = master;
         calibrationInfosCache = new ValueCache<CalibrationInfosKey, IList<CalibrationInfo>>(ReadMultiCalibrationInfos);
         calibrationInfoCache = new ValueCache<CalibrationInfoKey, CalibrationInfo>(ReadSingleCalibrationInfo);
         getMaxLevelCache = new ValueCache<MaxLevelKey, LevelInfo?>(ReadMaxLevel);
      }

      public IEnumerable<string> ToneStandards => master.ToneStandards;

      public string CurrentToneStandard
      {
         get { return master.CurrentToneStandard; }
         // The master gets the returned value either way; the caches are cleared first, and only
         // when the name differs.
         set { master.CurrentToneStandard = ClearIfChanged(master.CurrentToneStandard, value); }
      }

      public IEnumerable<string> SpeechStandards => master.SpeechStandards;

      public string CurrentSpeechStandard
      {
         get { return master.CurrentSpeechStandard; }
         set { master.CurrentSpeechStandard = ClearIfChanged(master.CurrentSpeechStandard, value); }
      }

      /// <summary>
      /// Passed through without touching the caches; MaxLevelKey carries the level mode per call
      /// instead.
      /// </summary>
      public LevelMode CalibrationMethod
      {
         get { return master.CalibrationMethod; }
         set { master.CalibrationMethod = value; }
      }

      public PreferredCalibrationLevel PreferredCalibrationLevel
      {
         get { return master.PreferredCalibrationLevel; }
         set { master.PreferredCalibrationLevel = value; }
      }

      public ExtendedRangeMode GetExtendedRangeMode(TransducerType transducer)
      {
         return master.GetExtendedRangeMode(transducer);
      }

      public IList<CalibrationInfo> GetCalibrationInfo(TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle)
      {
         // Only the transducer, free field mode and angle form the key, matching the arguments the
         // wrapped call takes.
         return calibrationInfosCache[new CalibrationInfosKey(transducerType, freeFieldMode, freeFieldAngle)];
      }

      public CalibrationInfo GetAudiometerStandardValue(SignalType signalType, TransducerType transducerType, int frequency, FilterType filterType, FreeFieldMode freeFieldMode, int freeFieldAngle)
      {
         return calibrationInfoCache[new CalibrationInfoKey(transducerType, signalType, frequency, filterType, freeFieldMode, freeFieldAngle)];
      }

      /// <summary>
      /// Looks up each frequency on its own through the max level cache and drops frequencies with
      /// no level. The result is copied into an array, so all lookups run now rather than when the
      /// caller enumerates. Example: frequencies 500, 1000 and 8000, where only 8000 has no level,
      /// yield two LevelInfo values.
      /// </summary>
      public IEnumerable<LevelInfo> GetMaxLevels(SignalType signalType, TransducerType transducerType, IEnumerable<int> frequencies, FilterType standardFilter, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
      {
         return
         (
            from frequency in frequencies
            select new MaxLevelKey(signalType, transducerType, frequency, standardFilter, levelMode, freeFieldMode, freeFieldAngle) into key
            select getMaxLevelCache[key]
            into info
            where info.HasValue
            select info.Value
         ).ToArray();
      }

      public double GetMinMaxCalibrationValue(CalibrationInfo calibrationInfo, TransducerType transducerType, LevelMode levelMode, bool returnMaxLevel)
      {
         return master.GetMinMaxCalibrationValue(calibrationInfo, transducerType, levelMode, returnMaxLevel);
      }

      public int GetSpeechReservedRange(TransducerType transducerType)
      {
         return master.GetSpeechReservedRange(transducerType);
      }

      public double GetDefaultCalibrationLevel(SignalType signalType, TransducerType transducerType, int frequency, FilterType standardFilter, double hlToSpl)
      {
         return master.GetDefaultCalibrationLevel(signalType, transducerType, frequency, standardFilter, hlToSpl);
      }

      private string ClearIfChanged(string oldValue, string newValue)
      {
         // String equality compares by value, so setting the same name again keeps every cached
         // entry.
         if(oldValue == newValue)
         {
            return oldValue;
         }
         calibrationInfosCache.Clear();
         calibrationInfoCache.Clear();
         getMaxLevelCache.Clear();
         return newValue;
      }

      private CalibrationInfo ReadSingleCalibrationInfo(CalibrationInfoKey key)
      {
         return master.GetAudiometerStandardValue(key.SignalType, key.TransducerType, key.Frequency, key.FilterType, key.FreeFieldMode, key.FreeFieldAngle);
      }

      private IList<CalibrationInfo> ReadMultiCalibrationInfos(CalibrationInfosKey key)
      {
         return master.GetCalibrationInfo(key.TransducerType, key.FieldMode, key.FreeFieldAngle);
      }

      private LevelInfo? ReadMaxLevel(MaxLevelKey key)
      {
         var levels = master.GetMaxLevels(key.SignalType, key.TransducerType, new[] { key.Frequency }, key.FilterType, key.LevelMode, key.FreeFieldMode, key.FreeFieldAngle);

         // Casting to the nullable type makes FirstOrDefault return null for an empty sequence
         // instead of a default LevelInfo; only the first level is used.
         return levels.Cast<LevelInfo?>().FirstOrDefault();
      }

      #region Inner types

      /// <summary>
      /// Used as a cache key; with no Equals override, two keys match when all six fields are equal
      /// under the default value-type comparison.
      /// </summary>
      private struct CalibrationInfoKey
      {
         public CalibrationInfoKey(TransducerType transducerType, SignalType signalType, int frequency, FilterType filterType, FreeFieldMode freeFieldMode, int freeFieldAngle)
            : this()
         {
            TransducerType = transducerType;
            SignalType = signalType;
            Frequency = frequency;
            FilterType = filterType;
            FreeFieldMode = freeFieldMode;
            FreeFieldAngle = freeFieldAngle;
         }

         public TransducerType TransducerType { get; }
         public SignalType SignalType { get; }
         public int Frequency { get; }
         public FilterType FilterType { get; }
         public FreeFieldMode FreeFieldMode { get; }
         public int FreeFieldAngle { get; }
      }

      /// <summary>
      /// Key for whole calibration info lists, so signal type, frequency and filter are not part of
      /// it.
      /// </summary>
      private struct CalibrationInfosKey
      {
         public CalibrationInfosKey(TransducerType transducerType, FreeFieldMode fieldMode, int freeFieldAngle)
            : this()
         {
            TransducerType = transducerType;
            FieldMode = fieldMode;
            FreeFieldAngle = freeFieldAngle;
         }

         public TransducerType TransducerType { get; }
         public FreeFieldMode FieldMode { get; }
         public int FreeFieldAngle { get; }
      }

      /// <summary>
      /// Key for single-frequency max level lookups; it includes the level mode, so the same
      /// frequency is cached separately for each level mode.
      /// </summary>
      private struct MaxLevelKey
      {
         public MaxLevelKey(SignalType signalType, TransducerType transducerType, int frequency, FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle)
            : this()
         {
            SignalType = signalType;
            TransducerType = transducerType;
            Frequency = frequency;
            FilterType = filterType;
            LevelMode = levelMode;
            FreeFieldMode = freeFieldMode;
            FreeFieldAngle = freeFieldAngle;
         }

         public SignalType SignalType { get; }
         public TransducerType TransducerType { get; }
         public int Frequency { get; }
         public FilterType FilterType { get; }
         public LevelMode LevelMode { get; }
         public FreeFieldMode FreeFieldMode { get; }
         public int FreeFieldAngle { get; }
      }

      #endregion
   }
}
