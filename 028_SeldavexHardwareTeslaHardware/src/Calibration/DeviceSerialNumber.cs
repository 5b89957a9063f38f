/*
 * Exposes the device serial number through SerialNumberHandler: reading returns its Serial and
 * setting assigns it, leaving any transfer to the device to that handler.
 */
using Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers;
using Seldavex.Hardware.TeslaHardware.Communication;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
	internal class DeviceSerialNumber : IDeviceSerialNumber
	{
		private readonly SerialNumberHandler serialNumberHandler;

		public DeviceSerialNumber(SerialNumberHandler serialNumberHandler) =>
			this.serialNumberHandler = serialNumberHandler;

		public string SerialNumber => serialNumberHandler.Serial;

		public void SetSerialNumber(string serialNumber) => serialNumberHandler.Serial = serialNumber;
	}
}
