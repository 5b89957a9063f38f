/*
 * Translates in both directions between the device's signal types and the three calibration input
 * channels. Paired sources collapse to one channel, and a channel expands back to its sources.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using System.Collections.Generic;

namespace Dratelio.Paris.InterfaceTypes
{
    public static class InputCalibrationSignalExtensions
    {
        /// <summary>
        /// Any signal type not listed falls through to null, so callers must handle a signal that
        /// has no calibration channel.
        /// </summary>
        internal static InputCalibrationSignal? ToInputCalibrationSignal(this SignalType signalType)
        {
            switch (signalType)
            {
                case SignalType.CD1:
                case SignalType.CD2:
                    return InputCalibrationSignal.Aux;

                case SignalType.Mic1:
                case SignalType.Mic3:
                    return InputCalibrationSignal.Mic;

                case SignalType.WaveFileLeft:
                case SignalType.WaveFileRight:
                    return InputCalibrationSignal.Wave;
            }
            return null;
        }

        /// <summary>
        /// This is a lazy iterator, so nothing runs until it is enumerated. A channel matching no
        /// case yields an empty sequence.
        /// </summary>
        internal static IEnumerable<SignalType> ToSignalTypes(this InputCalibrationSignal inputCalibrationSignal)
        {
            switch (inputCalibrationSignal)
            {
                case InputCalibrationSignal.Mic:
                    yield return SignalType.Mic1;
                    yield return SignalType.Mic3;
                    break;
                // Both WaveFileLeft and WaveFileRight are yielded, so each maps to Wave and comes back
                // from it.
                case InputCalibrationSignal.Wave:
                    yield return SignalType.WaveFileLeft;
                    yield return SignalType.WaveFileRight;
                    break;
                case InputCalibrationSignal.Aux:
                    yield return SignalType.CD1;
                    yield return SignalType.CD2;
                    break;
            }
        }
    }
}
