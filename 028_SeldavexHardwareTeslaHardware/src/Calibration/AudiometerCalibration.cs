/*
 * Runs an audiometer output calibration: it takes the standard's reference values for the chosen
 * signal, frequency and filter, derives an SPL target and an SPL maximum, seeds the calibration
 * damping from the transducer calibration read from the device, and sends routing, target level,
 * tone switch and attenuation over channel 1. Start claims the measurement and then runs
 * UpdateConfiguration. Setting CalibrationValue while running resends only the attenuation. Stop
 * releases the measurement and turns the tone off.
 */
using System;
using System.Collections.Generic;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Communication.Structures;
using Seldavex.Hardware.TeslaHardware.Extensions;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.CommonTools.MathTools;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
	internal class AudiometerCalibration : IAudiometerCalibration
	{
		private double calibrationValue;

		private readonly TransducerType transducerType;
		private readonly IMeasurementLogic measurementLogic;
		private readonly CommunicationHelper communicationHelper;
		private readonly OutputTransducerConverter outputConverter = new OutputTransducerConverter();
		private readonly SignalTypeConverter signalTypeConverter = new SignalTypeConverter();

		private bool splCalibration;
		private TransducerCalibration? transducerCalibration;
		private double hlToSpl;
		private double splCalibrationLevel;
		private double splMaxLevel;

		private readonly StandardValuesHandler standardValuesHandler;

		public event EndMeasurementDelegate EndMeasurement = i => { };

		public AudiometerCalibration(IAudiometerStandard standard, SingleTransducerTypeHandler transducerTypeHandler, IMeasurementLogic measurementLogic,
			CommunicationHelper communicationHelper, StandardValuesHandler standardValuesHandler)
		{
			Standard = standard;
			transducerType = transducerTypeHandler;
			this.measurementLogic = measurementLogic;
			this.communicationHelper = communicationHelper;
			this.standardValuesHandler = standardValuesHandler;
		}

		public IAudiometerStandard Standard { get; }

		public double CalibrationValue
		{
			get { return calibrationValue; }
			set
			{
				if (value < MinCalibrationValue)
					throw new ArgumentOutOfRangeException($"The calibration damping of {value}dB is smaller than the minimum calibration level of {MinCalibrationValue}db");

				if (value > MaxCalibrationValue)
					throw new ArgumentOutOfRangeException($"The calibration damping of {value}dB is larger than the maximum calibration level of {MaxCalibrationValue}db");

				calibrationValue = value;

				// While stopped the value is only stored, and the next UpdateConfiguration
				// recomputes calibrationValue from the device calibration, replacing it.
				if (Running)
					SendCalibrationValue();
			}
		}

		public OutputTransducer Output { get; set; }

		public SignalType Signal { get; set; }

		public int Frequency { get; set; }

		public FilterType Filter { get; set; }

		public double CalibrationLevel { get; set; }

		public CalibrationInfo CalibrationInfo { get; private set; }

		public void UpdateConfiguration()
		{
			GetCalibrationInfo();

			// Even when stopped, the standard values and the device calibration are read again, so
			// the bounds and CalibrationValue stay current; only a running calibration sends them.
			if (!Running)
				return;
			
			UpdateValues();
			SendCalibrationValue();
		}

		public double MaxCalibrationValue => Standard.GetMinMaxCalibrationValue(CalibrationInfo, transducerType, Standard.CalibrationMethod, true);

		public double MinCalibrationValue => Standard.GetMinMaxCalibrationValue(CalibrationInfo, transducerType, Standard.CalibrationMethod, false);

		public IEnumerable<OutputTransducer> SupportedOutputs => new[] { OutputTransducer.Left, OutputTransducer.Right };

		public int MeasurementId => 1073807362;

		public Type GetInterfaceType => typeof(IAudiometerCalibration);

		public bool GetFeatureSupported(string name) => false;

		public bool Running { get; private set; }

		public void Start()
		{
			if (!Running)
			{
				if (!measurementLogic.RequestStart(this))
					throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);

				Running = true;

				standardValuesHandler.UpdateValues();
			}

			// Runs on every Start, so calling Start while already running reapplies the current
			// configuration.
			UpdateConfiguration();
		}

		public void Stop()
		{
			if (!Running)
				return;

			measurementLogic.StopMeasurement(this);

			communicationHelper.SendChannel1(Command.SetOutput, (byte)1);
			communicationHelper.SendChannel1(Command.SetSignal, (byte)1);
			communicationHelper.SendChannel1Bytes(Command.SetToneSwitch, new byte[1]);

			// Drops the cached device calibration; GetCalibrationInfo reads it again on each
			// update.
			transducerCalibration = null;
			Running = false;
		}

		private void GetCalibrationInfo()
		{
			splCalibration = Standard.CalibrationMethod == LevelMode.DbSpl;
			CalibrationInfo = Standard.GetAudiometerStandardValue(Signal, transducerType, Frequency, Filter, FreeFieldMode.NotFreeField, 0);
			hlToSpl = CalibrationInfo.HlSplConversion;
			// Must run after hlToSpl is set, because the default level is derived from it, and
			// before splCalibrationLevel, which uses the resulting CalibrationLevel.
			GetTargetLevel();

			// Example: under an HL standard, CalibrationLevel 60 with HlSplConversion 7.5 gives an
			// SPL target of 67.5; under dB SPL it stays 60.
			splCalibrationLevel = CalibrationLevel + (splCalibration ? 0 : CalibrationInfo.HlSplConversion);
			splMaxLevel = CalibrationInfo.GetSplMax(Standard.CalibrationMethod);

			transducerCalibration = communicationHelper.ReadCalibration();
			double transducerMax = transducerCalibration.Value.GetTheoreticalMax(Output, Frequency);
			// The damping is the headroom between the transducer's theoretical maximum and the
			// standard's SPL maximum: 125 − 120 gives 5, which is then clamped to the allowed
			// range.
			calibrationValue = transducerMax - splMaxLevel;
			
			MathHelper.EnsureWithinRange(MinCalibrationValue, MaxCalibrationValue, ref calibrationValue);
		}

		private void SendCalibrationValue()
		{
			// Example: SPL max 120, SPL target 70 and CalibrationValue 5 give 50 + 5 = 55 dB, sent
			// as the attenuation.
			double transducerDamping = splMaxLevel - splCalibrationLevel;
			float attenuationValues = (float)(CalibrationValue + transducerDamping);
			communicationHelper.SendChannel1(Command.CalibSetAttn, attenuationValues);
		}

		private void UpdateValues()
		{
			communicationHelper.SendChannel1(Command.SetOutput, outputConverter[Output]);
			communicationHelper.SendChannel1(Command.SetSignal, signalTypeConverter[Signal]);
			communicationHelper.SendChannel1(Command.SetFrequency, (ushort)Frequency);
			communicationHelper.SendChannel1(Command.CalibSetTargetLevel, (float)splCalibrationLevel);
			communicationHelper.SendChannel1Bytes(Command.SetToneSwitch, new byte[] { 1 });
		}

		private void GetTargetLevel()
		{
			// double.MinValue marks that no level was chosen; any other value, including 0, is
			// kept.
			if (CalibrationLevel != double.MinValue)
				return;

			CalibrationLevel = Standard.GetDefaultCalibrationLevel(Signal, transducerType, Frequency, Filter, hlToSpl);
			// Rounds down to a 5 dB step: 67.5 becomes 65, and -2 becomes -5.
			CalibrationLevel = Math.Floor(CalibrationLevel / 5) * 5;
		}
	}
}
