/*
 * The serial number of the device, kept in the head of its calibration block (the transducer head
 * is built into the device, so left and right carry the same number). Reading reads the block from
 * the device; setting writes it back with the new number, to be kept by the next Save.
 */
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Communication.Structures;
using Seldavex.Hardware.TeslaHardware.Extensions;
using ZALNERO.Common.CommonTools.MarshalTools;
using ZALNERO.Common.CommunicationTools;

namespace Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers
{
    internal class SerialNumberHandler
    {
        private readonly CommunicationHelper communicationHelper;

        public SerialNumberHandler(CommunicationHelper communicationHelper)
        {
            this.communicationHelper = communicationHelper;
        }

        public string Serial
        {
            get => communicationHelper.ReadCalibration().Head.ModelSerialNumberLeft;
            set
            {
                TransducerCalibration calibration = communicationHelper.ReadCalibration();
                calibration.Head.ModelSerialNumberLeft = calibration.Head.ModelSerialNumberRight = value;
                communicationHelper.SendCommandSetData(Command.SetCalibration, MarshalHelper.WriteStructure(calibration));
            }
        }
    }
}
