/*
 * Tells a wave player when playback on one of its outputs has reached the start of a loaded file
 * or the end of the data. The player registers one handler of each kind per output index.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave
{
    internal class StartingPointManager
    {
        private readonly Dictionary<int, Action<int>> startingPointReached = new Dictionary<int, Action<int>>();
        private readonly Dictionary<int, Action> endReached = new Dictionary<int, Action>();

        public void SetNextStartingPointReached(int index, Action<int> action)
        {
            startingPointReached[index] = action;
        }

        public void SetEndReached(int index, Action action)
        {
            endReached[index] = action;
        }

        /// <summary>
        /// The file with the given position in the loaded list has started on the output.
        /// </summary>
        public void NextStartingPointReached(int index, int position)
        {
            if (startingPointReached.TryGetValue(index, out var action))
            {
                action(position);
            }
        }

        public void EndReached(int index)
        {
            if (endReached.TryGetValue(index, out var action))
            {
                action();
            }
        }
    }
}
