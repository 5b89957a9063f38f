using System;

namespace ZALNERO.Common.CommonTools.ProgressTools
{
    /// <summary>
    /// This is a progress, that is scaled in relations to other progress.
    /// A progress has three values. <see cref="Value"/> is incremented by <see cref="Increment(double)"/>.
    /// The <see cref="Total"/> is adjustable.
    /// From this. <see cref="NormalizedProgress"/> is calculated as <see cref="Value"/> divided by <see cref="Total"/>.
    /// </summary>
    public interface IScaledProgress
    {

        /// <summary>
        /// Increments the progress with a certain amount. Either positive or negative.
        /// </summary>
        /// <param name="scaledIncrement">The increment value.</param>
        void Increment(double scaledIncrement);

        /// <summary>
        /// This is the progress divided by the total. It value is always between 0.0 and 1.0. If the total
        /// is zero, this is always 1.0.
        /// </summary>
        double NormalizedProgress { get; }

        /// <summary>
        /// This value is incremented by <see cref="Increment(double)"/>.
        /// </summary>
        double Value { get; }

        /// <summary>
        /// The total of the progress. This can not be negative. If it is set
        /// to a negative values, it is just ignored or clamped to zero.
        /// </summary>
        double Total { get; }

        /// <summary>
        /// This event is triggered every time <see cref="NormalizedProgress"/> is changed.
        /// </summary>
        event Action<double> NormalizedProgressChanged;
    }
}
