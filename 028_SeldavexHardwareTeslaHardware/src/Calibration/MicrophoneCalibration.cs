/*
 * Runs a microphone calibration by sending a microphone input offset to the device and reporting
 * measured reference levels. Start sets the mic gain to 20, sends the offset held by
 * MicCalibrationHandler and starts the ambient noise monitor. Each batch of ambient noise values
 * becomes a MeasuredReferenceLevel event for the chosen Frequency. Stop halts the monitor and sets
 * a gain of 40.
 */
using System;
using Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Extensions;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.HitRem;
using ZALNERO.Common.GeneralHardware.HitRem.Calibration;
using ZALNERO.Common.GeneralHardware.SoundRoom;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
	/// <summary>
	///     Microphone calibration test for the tesla hardware
	/// </summary>
	internal class MicrophoneCalibration : IMicrophoneCalibration
	{
		private readonly CommunicationHelper communicationHelper;
		private readonly IAmbientNoiseMonitor ambientNoiseMonitor;
		private readonly MicCalibrationHandler micCalibrationHandler;

		private double calibrationLevel;

		public event EndMeasurementDelegate EndMeasurement = i => { };
		public event MeasuredReferenceLevelDelegate MeasuredReferenceLevel = i => { };

		public MicrophoneCalibration(CommunicationHelper communicationHelper, MicCalibrationHandler micCalibrationHandler, IAmbientNoiseMonitor ambientNoiseMonitor)
		{
			this.communicationHelper = communicationHelper;
			this.micCalibrationHandler = micCalibrationHandler;
			this.ambientNoiseMonitor = ambientNoiseMonitor;
			// The level starts from the handler's stored value rather than from a default.
			calibrationLevel = micCalibrationHandler.CalibrationLevel;

			// Subscribed once for the object's lifetime; Stop does not unsubscribe, it only stops
			// the monitor.
			ambientNoiseMonitor.NewAmbientNoiseData += OnMeasured;
		}

		public int MeasurementId => 1074200588;

		public Type GetInterfaceType => typeof(IMicrophoneCalibration);

		public bool GetFeatureSupported(string name) => false;

		public bool Running { get; private set; }

		public void Start()
		{
			communicationHelper.SendChannel1(Command.SetMicGain, 20.0f);

			UpdateCalibration();
			ambientNoiseMonitor.Start();

			Running = true;
		}

		public void Stop()
		{
			ambientNoiseMonitor.Stop();
			communicationHelper.SendChannel1(Command.SetMicGain, 40.0f);
			Running = false;
		}

		public InputTransducer InputTransducer { get; set; }

		public int Frequency { get; set; }

		public double CalibrationLevel
		{
			get { return calibrationLevel; }
			set
			{
				// The handler gets the level first, because UpdateCalibration sends the handler's
				// HardwareLevel, not this field.
				micCalibrationHandler.CalibrationLevel = calibrationLevel = value;

				if (Running)
					UpdateCalibration();
			}
		}

		private void UpdateCalibration()
		{
			communicationHelper.SendChannel1(Command.CalibSetMicInputOffsetDirect, micCalibrationHandler.HardwareLevel);
		}

		private void OnMeasured(double[] values)
		{
			switch (Frequency)
			{
				// values is indexed by band: 250 Hz uses index 2 and 1000 Hz uses index 4; any
				// other Frequency raises no event.
				case 250:
					MeasuredReferenceLevel(values[2]);
					break;
				case 1000:
					MeasuredReferenceLevel(values[4]);
					break;
			}

		}
	}
}
