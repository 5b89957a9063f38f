/*
 * Hands out output and input channels when the hardware has no fixed channel mapping: any output
 * channel can be routed to any transducer, and the analog inputs are shared out in order. The
 * calibration reader turns the output into the hardware transducer; a channel already routed to
 * that transducer is tried first. Like the fixed provider it keeps no table of its own and reads
 * the current holders from the registered users.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore
{
    internal sealed class HardwareIndexProvider : IHardwareIndexProvider
    {
        private readonly ICalibrationReader calibrationReader;
        private readonly IOutputControl outputControl;
        private readonly int analogInputs;
        private readonly List<IHardwareResourceUser> resourceUsers = new List<IHardwareResourceUser>();

        public HardwareIndexProvider(ICalibrationReader calibrationReader, IOutputControl outputControl, int analogInputs)
        {
            this.calibrationReader = calibrationReader;
            this.outputControl = outputControl;
            this.analogInputs = analogInputs;
        }

        public void AddResourceUser(IHardwareResourceUser resourceUser)
        {
            resourceUsers.Add(resourceUser);
        }

        public int GetOutputIndex(OutputTransducer outputTransducer, int currentIndex)
        {
            // Throws for an output the calibration cannot route, before any channel is taken.
            var hardwareOutput = calibrationReader.GetOutputTransducer(outputTransducer);
            if (currentIndex >= 0 && currentIndex < outputControl.NumberOfOutputChannels)
                return currentIndex;

            var indexes = Enumerable.Range(0, outputControl.NumberOfOutputChannels)
                .OrderBy(index => outputControl[index].Output == hardwareOutput ? 0 : 1);
            foreach (var index in indexes)
            {
                if (TakeOver(resourceUsers.FirstOrDefault(user => user.HardwareOutputIndex == index), true))
                    return index;
            }
            throw new OutOfHardwareResourcesException("Unable to get hardware output for: " + outputTransducer +
                                                      ".\nOutput channel in use");
        }

        public int GetInputIndex(SignalType signal, int inputCalibrationOffset)
        {
            // A holder of the same signal with the same VU meter offset shares its input.
            var shared = resourceUsers.FirstOrDefault(user => user.HardwareInputIndex >= 0 && user.SignalType == signal &&
                                                              user.VuMeterOffset == inputCalibrationOffset);
            if (shared != null)
                return shared.HardwareInputIndex;

            for (int index = 0; index < analogInputs; index++)
            {
                if (TakeOver(resourceUsers.FirstOrDefault(user => user.HardwareInputIndex == index), false))
                    return index;
            }
            throw new OutOfHardwareResourcesException("Unable to get hardware input for: " + signal +
                                                      ".\nInput channel in use");
        }

        public IEnumerable<int> GetInputIndexes(SignalType signalType)
        {
            return resourceUsers.Where(user => user.SignalType == signalType && user.HardwareInputIndex != -1)
                .Select(user => user.HardwareInputIndex);
        }

        public int GetInputCalibrationOffset(int index)
        {
            return resourceUsers.Where(user => user.HardwareInputIndex == index).Select(user => user.VuMeterOffset).FirstOrDefault();
        }

        /// <summary>
        /// True when the channel is free, or held by a muted user, which is then made to give it up.
        /// </summary>
        private static bool TakeOver(IHardwareResourceUser holder, bool output)
        {
            if (holder == null)
                return true;
            if (!holder.Mute)
                return false;
            if (output)
                holder.ResetHardwareOutputIndex();
            else
                holder.ResetHardwareInputIndex();
            return true;
        }
    }
}
