/*
 * Hands out the hardware output and input channels to the channels of an audiometer. Every user
 * that can hold a channel is registered first; a request takes a free channel, or one whose holder
 * is muted, which then gives it up.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore
{
    public interface IHardwareIndexProvider
    {
        void AddResourceUser(IHardwareResourceUser resourceUser);

        /// <summary>
        /// The output channel for the transducer; the caller's current channel is kept when it
        /// fits.
        /// </summary>
        int GetOutputIndex(OutputTransducer outputTransducer, int currentIndex);

        /// <summary>
        /// The input channel for the signal; a holder with the same signal and offset shares it.
        /// </summary>
        int GetInputIndex(SignalType signal, int inputCalibrationOffset);

        IEnumerable<int> GetInputIndexes(SignalType signalType);

        int GetInputCalibrationOffset(int index);
    }
}
