/*
 * Produces a walk of integer levels between a minimum and a maximum. The walk moves in one
 * direction, fixed at construction: rising from the minimum or falling from the maximum. Each step
 * draws between 1 and MaxOffset away from the last level, and the walk wraps back to the start
 * bound when it would pass the far one.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    class LevelRandomizer
    {
        internal const int MaxOffset = 20;
        internal const int MinOffset = 1;

        internal LevelRandomizer(int minLevel, int maxLevel)
        {
            MinLevel = minLevel;
            MaxLevel = maxLevel;
            LastLevel = Randomizer.GetRandomBool ? maxLevel : minLevel;
            IsIncreasing = LastLevel == MinLevel;
        }

        bool IsIncreasing { get; }
        internal int MinLevel{ get; }
        internal int MaxLevel { get; }

        internal int LastLevel { get; private set; }

        internal int? GetNextLevel(bool canBeNull = false)
        {
            // A null result leaves LastLevel untouched.
            if (canBeNull && Randomizer.GetRandomBool)
            {
                return null;
            }

            while (true)
            {
                var lvl = IsIncreasing
                    ? Randomizer.GetRandomNumber(LastLevel + 1, LastLevel + MaxOffset)
                    : Randomizer.GetRandomNumber(LastLevel - MaxOffset, LastLevel - 1);

                if (IsIncreasing)
                {
                    // An out-of-range draw restarts the walk at MinLevel and draws again. For
                    // example, last level 115 with a draw of 125 resets to -10, and the next draw
                    // lies between -9 and 10.
                    if (lvl > MaxLevel)
                    {
                        LastLevel = MinLevel;
                    }
                    else
                    {
                        LastLevel = lvl;
                        return lvl;
                    }
                }
                else
                {
                    if (lvl < MinLevel)
                    {
                        LastLevel = MaxLevel;
                    }
                    else
                    {
                        LastLevel = lvl;
                        return lvl;
                    }
                }

            }
        }
    }
}
