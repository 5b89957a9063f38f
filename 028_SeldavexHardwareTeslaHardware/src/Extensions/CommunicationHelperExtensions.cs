/*
 * Adds channel-1 helpers to CommunicationHelper. One prefixes typed parameters with the ushort
 * channel number 1, and another prefixes raw bytes with 1 and 0. A third reads the calibration
 * block from the device and marshals it into a TransducerCalibration.
 */
using System.Linq;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.MarshalTools;
using ZALNERO.Common.CommunicationTools;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Communication.Structures;


namespace Seldavex.Hardware.TeslaHardware.Extensions
{
    internal static class CommunicationHelperExtensions
    {
        /// <summary>
        /// Sends a command to the Tesla hardware on channel1
        /// </summary>
        /// <param name="communicationHelper">A CommunicationHelper extended</param>
        /// <param name="command">The command to send.</param>
        /// <param name="parameters">The parameters to send with the command.</param>
        internal static void SendChannel1(this CommunicationHelper communicationHelper, Command command, params object[] parameters)
        {
            // Example: SendChannel1(SetFrequency, (ushort)1000) sends the parameters (ushort)1 and
            // (ushort)1000, in that order.
            communicationHelper.SendCommand(command, parameters.Prepend<object>((ushort)1).ToArray());
        }

        /// <summary>
        /// Sends a command to the Tesla hardware on channel1
        /// </summary>
        /// <param name="communicationHelper">A CommunicationHelper</param>
        /// <param name="command">The command to send.</param>
        /// <param name="parameters">The parameters to send with the command.</param>
        internal static void SendChannel1Bytes(this CommunicationHelper communicationHelper, Command command, params byte[] parameters)
        {
            // Example: SendChannel1Bytes(SetToneSwitchMode, 1, 1) sends the bytes 1, 0, 1, 1.
            communicationHelper.SendCommand(
                command,
                (new byte[] { 1, 0 })
                    .Concat(parameters)
                    .ToArray());
        }

        internal static TransducerCalibration ReadCalibration(this CommunicationHelper communicationHelper)
        {
            var bytes = communicationHelper.SendCommandGetData(Command.GetCalibration);
            // The returned bytes must follow the struct's field order and sizes, or each field is
            // filled from the wrong offset.
            return MarshalHelper.ReadStructure<TransducerCalibration>(bytes);
        }
    }
}
