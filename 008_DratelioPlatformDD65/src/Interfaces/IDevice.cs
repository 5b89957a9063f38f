/*
 * Describes one attached hearing-test device. Its events report changes in connection, patient
 * button, signal level, errors and room sound. The Channels array holds the per-output controls,
 * and device-wide settings go through awaited calls that return whether they succeeded.
 */
namespace Dratelio.Platform.DD65.Interfaces
{
    using Dratelio.Platform.DD65.Class;
    using Dratelio.Platform.DD65.Enums;
    using Dratelio.Platform.DD65.EventArgs;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// IDisposable makes the caller that obtains a device responsible for disposing it when done.
    /// </summary>
    public interface IDevice : IDisposable
    {
        event EventHandler<ConnectionStateChangedEventArgs> ConnectedChanged;
        event EventHandler<bool> PatientButtonPressedChanged;
        event EventHandler SignalOver50PercentChanged;
        event EventHandler<int> ErrorOccured;
        event EventHandler RoomSoundChanged;
        IDeviceChannel[] Channels { get; }

        ConnectionState ConnectionState { get; }
        Tone[] NoiseLevels { get; }

        int GetChannelsCount();
        Task<bool> SetMicEnableAsync(bool value);

        /// <summary>
        /// In this project, the LevelMode only supports normal and HA-20 modes instead of the HA-20 default value. So you can call this method to select Normal or HA-20 mode
        /// </summary>
        /// <param name="mode">Normal: normal mode;<br/>HA20: HA-20 mode;</param>
        /// <returns>Returns whether it was executed successfully</returns>
        Task<bool> SetOutputLevelModeAsync(LevelMode mode);
    }
}
