/*
 * Hands out fixed output and input channel numbers to registered resource users. It keeps no
 * assignment table of its own: it learns which channels are taken from each user's current
 * HardwareOutputIndex and HardwareInputIndex. An output request turns the transducer into one
 * mapped channel, or into every channel when the mapping is -1. It then takes the first channel
 * that no user holds or whose holder is muted, and it resets that muted holder. Input requests
 * follow the same rule, using a fixed table of signal types. Lookups only see users that were
 * first passed to AddResourceUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore
{
    internal sealed class FixedHardwareIndexProvider : IHardwareIndexProvider
    {
        /// <summary>
        /// Keyed by the hardware-control enum; a value of -1 lets the transducer use any output
        /// channel.
        /// </summary>
        private readonly IDictionary<ZALNERO.Common.HardwareControl.Hardware.OutputTransducer, int> fixedChannelMapping;
        private readonly int numberOfOutputChannels;
        /// <summary>
        /// Duplicates are not checked, and lookups find only the first registered user that holds a
        /// channel.
        /// </summary>
        private readonly List<IHardwareResourceUser> resourceUsers = new List<IHardwareResourceUser>();

        public FixedHardwareIndexProvider(IDictionary<ZALNERO.Common.HardwareControl.Hardware.OutputTransducer, int> fixedChannelMapping, int numberOfOutputChannels)
        {
            this.fixedChannelMapping = fixedChannelMapping;
            this.numberOfOutputChannels = numberOfOutputChannels;
        }

        public int GetOutputIndex(ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer outputTransducer, int currentIndex)
        {
            var indexes = GetOutputIndexes(outputTransducer);
            // Keeping the caller's current channel means a signal that is already routed is not
            // moved, even if another user also holds that channel.
            if (indexes.Contains(currentIndex))
                return currentIndex;

            foreach (var index in indexes)
            {
                var user = resourceUsers.FirstOrDefault(hwCh => hwCh.HardwareOutputIndex == index);

                if (user == null)
                    return index;

                // A muted holder gives up its channel through ResetHardwareOutputIndex before the
                // index is handed out.
                if (user.Mute)
                {
                    user.ResetHardwareOutputIndex();
                    return index;
                }
            }
            // Reached when every candidate channel is held by an unmuted user, or when there are
            // no candidates, for example with a -1 mapping and zero output channels.
            throw new OutOfHardwareResourcesException("Unable to get hardware output for: " + outputTransducer +
                                                      ".\nOutput channel in use");
        }

        public int GetInputIndex(SignalType signal, int inputCalibrationOffset)
        {
            var index = GetInputIndex(signal);
            var user = resourceUsers.FirstOrDefault(hwCh => hwCh.HardwareInputIndex == index);

            if (user == null)
                return index;

            // The same signal with the same VU meter offset may share the channel; a different
            // offset counts as a conflict.
            if (user.SignalType == signal && inputCalibrationOffset == user.VuMeterOffset)
                return index;

            if (user.Mute)
            {
                user.ResetHardwareInputIndex();
                return index;
            }
            throw new OutOfHardwareResourcesException("Unable to get hardware input for: " + signal +
                                                      ".\nInput channel in use");
        }

        public void AddResourceUser(IHardwareResourceUser resourceUser)
        {
            resourceUsers.Add(resourceUser);
        }

        public int GetInputCalibrationOffset(int i)
        {
            // Returns 0 when no user holds channel i, since FirstOrDefault gives 0 for int.
            return resourceUsers.Where(hwCh => hwCh.HardwareInputIndex == i).Select(hwCh => hwCh.VuMeterOffset).FirstOrDefault();
        }

        public IEnumerable<int> GetInputIndexes(SignalType signalType)
        {
            return resourceUsers
                .Where(resourceUser => resourceUser.SignalType == signalType)
                .Select(resourceUser => new
                                            {
                                                resourceUser,
                                                index = resourceUser.HardwareInputIndex
                                            })
                .Where(i => i.index != -1)
                .Select(i => i.index);
        }

        private int[] GetOutputIndexes(ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer outputTransducer)
        {
            // The two OutputTransducer enums are bridged by member name, so a member that is
            // missing from the hardware-control enum is refused here.
            if (!Enum.IsDefined(typeof(ZALNERO.Common.HardwareControl.Hardware.OutputTransducer), outputTransducer.ToString()))
            {
                throw new NotSupportedException(string.Format("Output: {0} is not supported", outputTransducer));
            }
            var index = fixedChannelMapping[(ZALNERO.Common.HardwareControl.Hardware.OutputTransducer) Enum.Parse(typeof (ZALNERO.Common.HardwareControl.Hardware.OutputTransducer), outputTransducer.ToString())];
            // With a mapping of -1 and four channels, the candidates are 0, 1, 2 and 3, tried in
            // that order.
            return index != -1 ? new[] { index } : Enumerable.Range(0, numberOfOutputChannels).ToArray();
        }

        private static int GetInputIndex(SignalType signalType)
        {
            // Tone and left diagnostic use input 0; speech, right diagnostic and both speed
            // audiometry types use input 1; any other signal throws.
            switch (signalType)
            {
                case SignalType.Tone:
                case SignalType.LeftDiagnostic:
                    return 0;
                case SignalType.Speech:
                case SignalType.RightDiagnostic:
                case SignalType.SpeedAudiometry:
                case SignalType.SpeedAudiometryTone:
                    return 1;
                default:
                    throw new ArgumentOutOfRangeException("signalType");
            }
        }
    }
}
