/*
 * Picks the smaller of two channel maxima, so the limit suits both channels.
 */
using System;

namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    internal class LowestMaxStrategy : IMaxStrategy
    {
        public double GetMax(double max1, double max2)
        {
            return Math.Min(max1, max2);
        }
    }
}
