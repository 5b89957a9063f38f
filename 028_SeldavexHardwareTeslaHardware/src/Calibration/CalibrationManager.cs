/*
 * Moves the device's transducer calibration between the device, the in-memory value handlers and
 * XML files. Reads go from the device to CalibrationReadUpdater. Writes go through
 * CalibrationWriteUpdater, which applies pending edits to a freshly read structure before it is
 * sent or exported. Each connection reapplies the chosen calibration mode and reloads the data,
 * and disconnecting switches calibration mode off if it was ever set.
 */
using System;
using System.Xml;
using Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Communication.Structures;
using Seldavex.Hardware.TeslaHardware.Extensions;
using ZALNERO.Common.CommonTools.MarshalTools;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.XmlTools;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
	/// <summary>
	/// Implementation of the calibration manager.
	/// </summary>
	internal class CalibrationManager : ICalibrationManager
	{
		public event ExternalDataSaveDelegate ExternalDataSave = i => { };

		private readonly CommunicationHelper communicationHelper;
		private readonly CalibrationWriteUpdater calibrationWriteUpdater;
		private readonly CalibrationReadUpdater calibrationReadUpdater;

		/// <summary>
		/// Null until SetCalibrationMode is first called; while it is null, no mode command is sent
		/// on connect or on disconnect.
		/// </summary>
		private bool? calibrationModeOn;

		private TransducerCalibration transducerCalibration;

		public CalibrationManager(CommunicationHelper communicationHelper, CalibrationWriteUpdater calibrationWriteUpdater, CalibrationReadUpdater calibrationReadUpdater)
		{
			this.communicationHelper = communicationHelper;
			this.calibrationWriteUpdater = calibrationWriteUpdater;
			this.calibrationReadUpdater = calibrationReadUpdater;

			// Multicast handlers run in subscription order, so the mode is restored before Reload
			// reads the calibration.
			communicationHelper.ConnectionEstablished += UpdateCalibrationMode;
			communicationHelper.ConnectionEstablished += Reload;
			communicationHelper.Disconnecting += () => SendCalibrationMode(calibrationModeOn==null ? (bool?)null : false);
		}

		public void SetCalibrationMode(bool newMode)
		{
			// An unchanged mode sends nothing; a change is stored even when disconnected and is
			// sent on the next connection.
			if (calibrationModeOn == newMode)
				return;
			calibrationModeOn = newMode;
			UpdateCalibrationMode();
		}

		public void Import(XmlElement root, ImportExportOption options)
		{
			if (root.Name != "TeslaCalibration")
				throw new NotSupportedException("Error: File does not contain data from the correct hardware.");

			// CalibrationData holds the raw structure bytes as hex, in the same layout Export
			// writes.
			byte[] hexString = XmlHelper.SelectSingleNode(root, "CalibrationData").ToHexBinary();
			transducerCalibration = MarshalHelper.ReadStructure<TransducerCalibration>(hexString);

			// The imported bytes are sent to the device unchanged with SetCalibration and then
			// handed to the read updater.
			communicationHelper.SendCommandSetData(Command.SetCalibration, hexString);
			calibrationReadUpdater.TriggerChange(transducerCalibration);
		}

		public XmlDocument Export(ImportExportOption values)
		{
			TransducerCalibration currentCalibration = communicationHelper.ReadCalibration();
			// Pending edits from the value handlers are applied to the device copy, so the export
			// includes unsaved changes; nothing is sent to the device.
			calibrationWriteUpdater.TriggerUpdate(ref currentCalibration);

			XmlDocument root = XmlHelper.CreateDocument("TeslaCalibration");
			byte[] binaryCalibrationData = MarshalHelper.WriteStructure(currentCalibration);
			XmlHelper.WriteValue(root.DocumentElement, "CalibrationData", binaryCalibrationData);
			return root;
		}

		public void Reload()
		{
			transducerCalibration = communicationHelper.ReadCalibration();
			calibrationReadUpdater.TriggerChange(transducerCalibration);
		}

		public void Save()
		{
			transducerCalibration = communicationHelper.ReadCalibration();
			// The write updater edits the freshly read structure in place through ref.
			calibrationWriteUpdater.TriggerUpdate(ref transducerCalibration);

			// Send still needs to be done, as the Set into Cal Structure is not committed
			communicationHelper.SendCommandSetData(Command.SetCalibration, MarshalHelper.WriteStructure(transducerCalibration));

			// Commit the Data by sending save Data command
			communicationHelper.SendCommand(Command.CalibSave, (ushort)0, transducerCalibration.Head.TimeOfCalib);
		}

		public ErrorCodeSave ErrorCodeSave { get; set; }
		public CalibrationLoadFailed CalibrationLoadFailed { get; set; }

		private void UpdateCalibrationMode() => SendCalibrationMode(calibrationModeOn);

		private void SendCalibrationMode(bool? modeOn)
		{
			if (communicationHelper.IsConnected && modeOn != null)
				communicationHelper.SendCommand(Command.CalibSetMode, modeOn);
		}
	}
}
