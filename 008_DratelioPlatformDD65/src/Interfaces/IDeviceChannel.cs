/*
 * Describes the controls of one output channel of a device. Callers set frequency and level, ear
 * side, signal type, warble and pulse or switching timing through awaited calls that each return a
 * success flag. They then switch the tone on or off with PresentToneAsync or PresentTone, and the
 * two Get methods read back values rather than taking arguments.
 */
namespace Dratelio.Platform.DD65.Interfaces
{
    using Dratelio.Platform.DD65.Class;
    using Dratelio.Platform.DD65.Enums;
    using System.Threading.Tasks;
    
    public interface IDeviceChannel
    {
        Tone[] MaxOutputLevels { get; }

        /// <summary>
        /// Gets the last set output level value
        /// </summary>
        /// <returns>Returns a float, the output level value, or -1 if error.</returns>
        float GetOutputLevel();

        /// <summary>
        /// Set the frequency and output level of the channel
        /// </summary>
        /// <param name="frequency">The frequency of tone to set</param>
        /// <param name="outputLevel">The output level of tone to set</param>
        /// <returns>Returns whether it is execute successfully.</returns>
        Task<bool> SetFrequencyAndOutputLevelAsync(int frequency, float outputLevel);

        /// <summary>
        /// Present tone through the selected speaker
        /// </summary>
        /// <param name="isOn">determines whether the speaker is on or off</param>
        /// <returns>Returns whether it is execute successfully.</returns>
        Task<bool> PresentToneAsync(bool isOn, bool isInverse = true);

        /// <summary>
        /// Present tone through the selected speaker
        /// </summary>
        /// <param name="isOn">determines whether the speaker is on or off</param>
        void PresentTone(bool isOn, bool isInverse = true);

        /// <summary>
        /// Set the left/right side the output of the tone is on.
        /// </summary>
        /// <param name="speaker">determines which speaker is on.<br/>
        /// Left:        both output sockets combined<br/>
        /// Right:        both output sockets combined;</param>
        Task<bool> SetOutputEarSideAsync(EarSide speaker);

        /// <summary>
        /// Sets the on and off time of pulse on 200ms runtime mode
        /// </summary>
        /// <param name="pulseOnTimeSent">the value in 200 ms</param>
        Task<bool> SetPulseOnOffTimeAsync(ushort pulseOnTimeSent, ushort pulseOffTimeSent);

        /// <summary>
        /// Select a single signal for tone
        /// </summary>
        /// <param name="stimulusType">stimulusType in signal type</param>
        Task<bool> SetSignalAsync(StimulusType stimulusType);

        /// <summary>
        /// Sets the single pulse time In single pulse runtime mode
        /// </summary>
        /// <param name="singlePusleTime">the value in 200 ms</param>
        Task<bool> SetSinglePulseTimeAsync(ushort singlePusleTime);

        /// <summary>
        /// Sets the raise and fall time For continuous tone configures In continuous tone runtime mode
        /// </summary>
        /// <param name="value">the value of raise and fall time in ms</param>
        Task<bool> SetToneSwitchRiseFallTimeAsync(ushort value);

        /// <summary>
        /// Configure the process of tone output startup, continuous tone runtime mode
        /// </summary>
        /// <param name="switchType">determines which type is set: LevelFade, FrequencyFade or Simultaneously</param>
        Task<bool> SetToneSwitchTypeAsync(ToneSwitchType switchType);

        /// <summary>
        /// Set the warble
        /// </summary>
        /// <param name="warbleFrequencySent">the modulation frequency between 0 to 15Hz</param>
        /// <param name="warbleIntensitySent">the intensity in dB between 0 to 15dB</param>
        /// <param name="warbleTypeSent">the regularity between sinusoidal and triangular modulation</param>
        Task<bool> SetupWarbleAsync(float warbleFrequencySent, ushort warbleIntensitySent, WarbleType warbleTypeSent);

        /// <summary>
        /// Setup pulse delay time
        /// </summary>
        /// <param name="value">delay time in 200 ms</param>
        /// <returns>Returns whether it is execute successfully.</returns>
        Task<bool> SetPulseDelayTimeAsync(ushort value);

        /// <summary>
        /// Gets pulse delay time.
        /// </summary>
        /// <returns>Returns pulse delay time in 200ms.</returns>
        ushort GetPulseDelayTime();
    }
}
