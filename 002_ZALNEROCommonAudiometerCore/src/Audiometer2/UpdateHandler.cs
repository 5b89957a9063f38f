/*
 * Runs one update across all channels in fixed stages, with each stage finishing on every channel
 * before the next begins.
 */
namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    using System;
    using System.Linq;
    using CommonTools.CollectionTools;

    /// <summary>
    /// This class runs the update steps of all channels in order.
    /// </summary>
    internal sealed class UpdateHandler
    {
        #region Fields

        private readonly Func<bool> isPausedCheck;
        private readonly Channel[] channels;
        #endregion

        #region Constructors

        public UpdateHandler(Func<bool> isPausedCheck, params Channel[] channels)
        {
            this.isPausedCheck = isPausedCheck;
            this.channels = channels;
        }
        #endregion

        #region Internal Methods

        internal void Update(UpdateType updateType)
        {
            // Changes are registered on every channel even while paused, so the next unpaused
            // update still sees them.
            channels.ForEach(channel => channel.RegisterChange(updateType));

            if (isPausedCheck())
            {
                return;
            }

            // Mute, passive update, assignment, main update and finalize run in this order.
            channels.ForEach(channel => channel.MuteIfNeeded());
            channels.ForEach(channel => channel.PassiveUpdate());
            channels.ForEach(channel => channel.UpdateAssignments());
            // A second assignment pass runs only for channels whose ChannelsNeedsReassignment is
            // still set after the first pass.
            channels.Where(channel => channel.ChannelsNeedsReassignment).ForEach(channel => channel.UpdateAssignments());
            channels.ForEach(channel => channel.UpdateMain());
            channels.ForEach(channel => channel.UpdateFinalize());
        }

        #endregion
    }
}
