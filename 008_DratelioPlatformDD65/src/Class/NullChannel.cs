/*
 * Stands in for a channel when the device is disconnected or has no channels, so callers always
 * have a channel to call. Every command returns an already completed false task without touching
 * any device or queue. This matches the false a real channel returns for rejected settings.
 * Getters return zero, and the limit table is empty, so no frequency ever passes a limit check.
 */
using System.Threading.Tasks;
using Dratelio.Platform.DD65.Enums;
using Dratelio.Platform.DD65.Interfaces;

namespace Dratelio.Platform.DD65.Class
{
    public class NullChannel : IDeviceChannel
    {
        /// <summary>
        /// Returns a new empty array on each read.
        /// </summary>
        public Tone[] MaxOutputLevels => new Tone[] { };

        public float GetOutputLevel()
        {
            return 0;
        }

        public Task<bool> SetFrequencyAndOutputLevelAsync(int frequency, float outputLevel)
        {
            return Task.FromResult(false);
        }

        public Task<bool> PresentToneAsync(bool isOn, bool isInverse = true)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Does nothing, so a synchronous tone request is ignored.
        /// </summary>
        public void PresentTone(bool isOn, bool isInverse)
        {
        }

        public Task<bool> SetOutputEarSideAsync(EarSide speaker)
        {
            return Task.FromResult(false);
        }

        public Task<bool> SetPulseOnOffTimeAsync(ushort pulseOnTimeSent, ushort pulseOffTimeSent)
        {
            return Task.FromResult(false);
        }

        public Task<bool> SetSignalAsync(StimulusType stimulusType)
        {
            return Task.FromResult(false);
        }

        public Task<bool> SetSinglePulseTimeAsync(ushort singlePusleTime)
        {
            return Task.FromResult(false);
        }

        public Task<bool> SetToneSwitchRiseFallTimeAsync(ushort value)
        {
            return Task.FromResult(false);
        }

        public Task<bool> SetToneSwitchTypeAsync(ToneSwitchType switchType)
        {
            return Task.FromResult(false);
        }

        public Task<bool> SetupWarbleAsync(float warbleFrequencySent, ushort warbleIntensitySent, WarbleType warbleTypeSent)
        {
            return Task.FromResult(false);
        }

        public Task<bool> SetPulseDelayTimeAsync(ushort value)
        {
            return Task.FromResult(false);
        }

        public ushort GetPulseDelayTime()
        {
            return 0;
        }
    }
}
