/*
 * Picks the larger of two channel maxima, so the limit follows the channel that allows more.
 */
using System;

namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    internal class HighestMaxStrategy : IMaxStrategy
    {
        public double GetMax(double max1, double max2)
        {
            return Math.Max(max1, max2);
        }

    }
}
