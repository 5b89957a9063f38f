/*
 * Moves a cursor between the discrete tones of an audiogram and snaps free positions onto that
 * grid. A tone is a frequency and hearing level pair. Update caches the sorted controller
 * frequencies or the x axis defaults, the y axis default hearing levels, reversed copies of both,
 * and per-frequency maximum levels. The maximum levels come from the controller, or are 120 for
 * each default frequency. The constructor calls Update, and later calls are needed whenever the
 * controller's lists change. Each move checks its target with IsPositionBlocked, and left, right
 * and snap moves resolve blocked targets through GetPreviousTone or GetNextTone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.AudiometryControlLib.PlotElements;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Interface;
using OxyPlot.Axes;

namespace DRATELIO.AudiometryControlLib.Class
{
    public class ToneChangeStrategy
    {
        private readonly AudiogramXAxis m_xAxis;
        private readonly AudiogramYAxis m_yAxis;
        private readonly IAudiometerController m_audiometerController;

        private int[] m_frequencies;
        private int[] m_frequenciesReversed;
        private double[] m_hearingLevels;
        private double[] m_hearingLevelsReversed;
        /// <summary>
        /// Holds the highest allowed hearing level for each frequency, which IsPositionBlocked,
        /// GetPreviousTone and GetNextTone look up by exact frequency.
        /// </summary>
        private (int frequency, double maxHearingLevel)[] m_maxLevels;

        public ToneChangeStrategy((Axis XAxis, Axis YAxis) axes, IAudiometerController audiometerController)
        {
            // Both axes must be the audiogram subclasses, because their default frequencies,
            // default levels and ranges are read later, and any other type or null throws.
            m_xAxis = (axes.XAxis as AudiogramXAxis) ?? throw new ArgumentException();
            m_yAxis = (axes.YAxis as AudiogramYAxis) ?? throw new ArgumentException();
            m_audiometerController = audiometerController ?? throw new ArgumentNullException();

            Update();
        }

        /// <summary>
        /// Updates all local values.
        /// </summary>
        public void Update()
        {
            m_frequencies = GetFrequencies().ToArray();
            m_frequenciesReversed = m_frequencies.Reverse().ToArray();

            m_hearingLevels = GetHearingLevels().ToArray();
            m_hearingLevelsReversed = m_hearingLevels.Reverse().ToArray();

            m_maxLevels = GetMaxLevels().ToArray();
        }

        private IEnumerable<int> GetFrequencies() => m_audiometerController.AvailableFrequencies.Any()
            ? m_audiometerController.AvailableFrequencies.OrderBy(f => f)
            : m_xAxis.DefaultFrequencies;

        private IEnumerable<double> GetHearingLevels() => m_yAxis.DefaultHearingLevels;

        private IEnumerable<(int frequency, double maxHearingLevel)> GetMaxLevels()
            => m_audiometerController.MaxLevels.Any()
                ? m_audiometerController.MaxLevels.OrderBy(l => l.frequency).ToArray()
                : m_xAxis.DefaultFrequencies.Select(f => (frequency: f, maxHearingLevel: 120D));

        /// <summary>
        /// Steps to the next lower frequency, wrapping from the lowest to the highest. If the level
        /// is above that frequency's maximum, GetPreviousTone lowers it or moves on to lower
        /// frequencies.
        /// </summary>
        public (int frequency, double hearingLevel) GetLeftTone(int currentFrequency, double currentHearingLevel)
        {
            var previousFrequency = GetPreviousFrequency(currentFrequency);

            return IsPositionBlocked(previousFrequency, currentHearingLevel) 
                ? GetPreviousTone(previousFrequency, currentHearingLevel) 
                : (previousFrequency, currentHearingLevel);
        }

        /// <summary>
        /// Mirrors GetLeftTone, stepping to the next higher frequency, wrapping from the highest to
        /// the lowest, and resolving a blocked target with GetNextTone.
        /// </summary>
        public (int frequency, double hearingLevel) GetRightTone(int currentFrequency, double currentHearingLevel)
        {
            var nextFrequency = GetNextFrequency(currentFrequency);

            return IsPositionBlocked(nextFrequency, currentHearingLevel) 
                ? GetNextTone(nextFrequency, currentHearingLevel) 
                : (nextFrequency, currentHearingLevel);
        }

        /// <summary>
        /// Moves to the next smaller hearing level and stays on the first level at the end. A
        /// blocked target keeps the current tone unchanged instead of clamping it.
        /// </summary>
        public (int frequency, double hearingLevel) GetUpTone(int currentFrequency, double currentHearingLevel)
        {
            var previousHearingLevel = GetPreviousHearingLevel(currentHearingLevel);

            return IsPositionBlocked(currentFrequency, previousHearingLevel) 
                ? (currentFrequency, currentHearingLevel) 
                : (currentFrequency, previousHearingLevel);
        }

        /// <summary>
        /// Moves to the next larger level. For example, with maximum 100 and levels 95, 100 and
        /// 105, the 105 target from 100 is blocked, so the current tone is returned unchanged.
        /// </summary>
        public (int frequency, double hearingLevel) GetDownTone(int currentFrequency, double currentHearingLevel)
        {
            var nextHearingLevel = GetNextHearingLevel(currentHearingLevel);

            return IsPositionBlocked(currentFrequency, nextHearingLevel) 
                ? (currentFrequency, currentHearingLevel) 
                : (currentFrequency, nextHearingLevel);
        }

        public (int frequency, double hearingLevel) GetClosestTone((int frequency, double hearingLevel) tone,
            int currentFrequency, double currentHearingLevel)
        {
            // A tone outside either axis range is ignored, and the current tone is kept.
            if (!(tone.frequency >= m_xAxis.Minimum) ||
                !(tone.frequency <= m_xAxis.Maximum) ||
                !(tone.hearingLevel >= m_yAxis.Minimum) ||
                !(tone.hearingLevel <= m_yAxis.Maximum))
            {
                return (currentFrequency, currentHearingLevel);
            }

            // With ascending frequencies, left is the largest grid value not above the tone and
            // right is the smallest not below it, with ties going right. For example, with a grid
            // of 1000, 1500 and 2000, 1250 gives 1500 and 1200 gives 1000.
            var closestFrequencyLeft = m_frequenciesReversed
                .FirstOrFallback(i => i <= tone.frequency, m_frequencies.First());
            var closestFrequencyRight = m_frequencies
                .FirstOrFallback(i => i >= tone.frequency, m_frequencies.Last());
            var distanceFrequencyLeft = tone.frequency - closestFrequencyLeft;
            var distanceFrequencyRight = closestFrequencyRight - tone.frequency;
            var closestFrequency = closestFrequencyRight;

            if (distanceFrequencyLeft < distanceFrequencyRight)
            {
                closestFrequency = closestFrequencyLeft;
            }

            // The hearing level is snapped the same way, and ties again go to the larger value.
            var closestHearingLevelLeft = m_hearingLevelsReversed
                .FirstOrFallback(d => d <= tone.hearingLevel, m_hearingLevels.First());
            var closestHearingLevelRight = m_hearingLevels
                .FirstOrFallback(d => d >= tone.hearingLevel, m_hearingLevels.Last());
            var distanceHearingLevelLeft = tone.hearingLevel - closestHearingLevelLeft;
            var distanceHearingLevelRight = closestHearingLevelRight - tone.hearingLevel;
            var closestHearingLevel = closestHearingLevelRight;

            if (distanceHearingLevelLeft < distanceHearingLevelRight)
            {
                closestHearingLevel = closestHearingLevelLeft;
            }

            // A snapped position above the maximum is resolved towards lower frequencies.
            return IsPositionBlocked(closestFrequency, closestHearingLevel) 
                ? GetPreviousTone(closestFrequency, closestHearingLevel) 
                : (closestFrequency, closestHearingLevel);
        }

        /// <summary>
        /// A frequency without a max-level entry gets a fallback maximum 10 below the requested
        /// level, so it is always blocked. Otherwise a level strictly above the maximum is blocked,
        /// so a maximum of 100 blocks 105 but not 100.
        /// </summary>
        public bool IsPositionBlocked(int frequency, double hearingLevel)
            => m_maxLevels.FirstOrFallback(i => i.frequency == frequency, (frequency, maxHearingLevel: hearingLevel - 10)).maxHearingLevel 
               < hearingLevel;

        private int GetPreviousFrequency(int currentFrequency)
            => m_frequenciesReversed.FirstOrFallback(i => i < currentFrequency, m_frequenciesReversed.First());

        private int GetNextFrequency(int currentFrequency)
            => m_frequencies.FirstOrFallback(i => i > currentFrequency, m_frequencies.First());

        private double GetPreviousHearingLevel(double currentHearingLevel)
            => m_hearingLevelsReversed.FirstOrFallback(d => d < currentHearingLevel, m_hearingLevelsReversed.Last());

        private double GetNextHearingLevel(double currentHearingLevel)
            => m_hearingLevels.FirstOrFallback(d => d > currentHearingLevel, m_hearingLevels.Last());

        private (int frequency, double hearingLevel) GetPreviousTone(int targetFrequency, double currentHearingLevel)
        {
            // Single throws unless the target frequency has exactly one max-level entry.
            var maxLevel = m_maxLevels.Single(i => i.frequency == targetFrequency).maxHearingLevel;

            // A maximum below the first hearing level leaves no usable level at this frequency, so
            // the search recurses to the previous frequency.
            if (maxLevel < m_hearingLevels.First())
            {
                return GetPreviousTone(GetPreviousFrequency(targetFrequency), currentHearingLevel);
            }

            // Otherwise the level is capped at the maximum, so a maximum of 90 and a level of 100
            // give 90.
            return (targetFrequency, Math.Min(maxLevel, currentHearingLevel));
        }

        private (int frequency, double hearingLevel) GetNextTone(int targetFrequency, double currentHearingLevel)
        {
            var maxLevel = m_maxLevels.Single(i => i.frequency == targetFrequency).maxHearingLevel;

            if (maxLevel < m_hearingLevels.First())
            {
                // Skips frequencies as GetPreviousTone does, but upwards, wrapping to the lowest
                // frequency.
                return GetNextTone(GetNextFrequency(targetFrequency), currentHearingLevel);
            }

            return (targetFrequency, Math.Min(maxLevel, currentHearingLevel));
        }
    }
}
