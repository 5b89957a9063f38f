/*
 * Runs a setup session that plays a calibration tone through a private audiometer while the user
 * enters maximum levels for the selected output. The audiometer is built on DummyStandard and
 * DummyCalibrationValues, so no real calibration data reaches its channel. Output, Signal and
 * Frequency pick the entry that Maximum reads and writes in an in-memory list. Apply hands that
 * list to the custom standard and then notifies observers. Start must get permission from the
 * measurement logic before the tone is loaded and unmuted.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.IO;

	using ZALNERO.Common.AudiometerCore.ResourceData;
	using ZALNERO.Common.CommonTools;
	using ZALNERO.Common.GeneralHardware;
	using ZALNERO.Common.GeneralHardware.Audiometer;
	using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
	using ZALNERO.Common.HardwareControl;
	#endregion

	internal class CustomMaximumSetup : ICustomMaximum, IMeasurement
	{
		/// <summary>
		/// Working copy of the maximums for the current transducer type; it is reloaded from the
		/// custom standard when the type changes and written back only by Apply.
		/// </summary>
		private readonly List<LevelInfo> maxLevels = new List<LevelInfo>();
		private readonly IHardwareControl hardwareControl;
		private readonly IMeasurementLogic measurementLogic;

		private readonly Audiometer audiometer;
		private readonly IHardwareChannel hardwareChannel;

		private readonly ICalibrationReader realCalibrationValues;

		private readonly ICustomStandard customStandard;
		private readonly MaxLevelsChangeObserver maxLevelsChangeObserver;

		private TransducerType transducerType;
		private ExtendedRangeMode extendedRangeMode;
		/// <summary>
		/// Signal and frequency of the entry being edited; Maximum matches list entries against it
		/// using LevelInfo's equality.
		/// </summary>
		private LevelInfo currentLevelInfo;
		/// <summary>
		/// Channel level in dB, reapplied whenever the output changes.
		/// </summary>
		private double level = -60;

		#region Construction
		public CustomMaximumSetup(IMeasurementLogic newMeasurementLogic, IHardwareControl hardwareControl, IAudiometerStandard standard,
			ICalibrationReader realCalibrationValues, ICustomStandard customStandard, CalibrationFeatures calibrationFeatures,
			FeatureTable hardwareFeatures, MaxLevelsChangeObserver maxLevelsChangeObserver)
		{
			this.hardwareControl = hardwareControl;
			Standard = standard;

			this.measurementLogic = newMeasurementLogic;
			this.realCalibrationValues = realCalibrationValues;
			this.customStandard = customStandard;
			this.maxLevelsChangeObserver = maxLevelsChangeObserver;
			var virtualStandard = new DummyStandard(standard);
			var calibrationValues = new DummyCalibrationValues(realCalibrationValues);

			// All tone output goes through the first hardware channel of the first virtual
			// channel.
			audiometer = new Audiometer(null, hardwareControl, calibrationValues, virtualStandard, calibrationFeatures,
				hardwareFeatures, null);
			hardwareChannel = audiometer.VirtualChannel1.HardwareChannel1;

			audiometer.VirtualChannel1.FilterType = FilterType.A;
			Output = OutputTransducer.Ip30;
			Signal = SignalType.Pb;
			Frequency = 125;
		}
		#endregion

		#region ICustomMaximum Members
		public bool Active
		{
			get => customStandard.Active;
			set => customStandard.Active = value;
		}

		public IAudiometerStandard Standard { get; private set; }

		public OutputTransducer Output
		{
			get => hardwareChannel.Output;
			set
			{
				hardwareChannel.Output = value;
				var transducer = realCalibrationValues.GetTransducerType(hardwareChannel.Output);

				// Unsaved edits are discarded when the new output has a different transducer type.
				if (transducerType != transducer)
				{
					transducerType = transducer;
					maxLevels.Clear();
					maxLevels.AddRange(customStandard.GetMaxLevels(transducerType));
				}

				extendedRangeMode = Standard.GetExtendedRangeMode(transducerType);
				hardwareChannel.Level = level;
				hardwareChannel.ExtendedRange = extendedRangeMode != ExtendedRangeMode.Disabled;
			}
		}

		public SignalType Signal
		{
			get => hardwareChannel.SignalType;
			set
			{
				hardwareChannel.SignalType = value;
				currentLevelInfo.SignalType = value;

				// Ce and Mic signals also need an input calibration set on the audiometer.
				if (value == SignalType.Ce || value == SignalType.Mic)
				{
					audiometer.SetInputCalibration(value, InputCalibration);
				}
			}
		}

		private const double InputCalibration = 19.862477728152;

		public int Frequency
		{
			get => hardwareChannel.Frequency;
			set
			{
				hardwareChannel.Frequency = value;
				currentLevelInfo.Frequency = value;
			}
		}

		private FilterType Filter => audiometer.VirtualChannel1.FilterType;

		public double Level
		{
			get => level;
			set
			{
				level = value;
				hardwareChannel.Level = level;
			}
		}

		public int Maximum
		{
			get
			{
				// Returns int.MinValue when no maximum exists for the current signal and
				// frequency.
				var index = maxLevels.IndexOf(currentLevelInfo);

				if (index >= 0)
				{
					return Convert.ToInt32(maxLevels[index].Level);
				}

				return int.MinValue;
			}

			set
			{
				// Example: with extended range disabled, 125 is stored as 110 before the exception
				// is thrown, so the clamped value stays in the list.
				var maxValue = extendedRangeMode == ExtendedRangeMode.Enabled ? 130 : 110;
				currentLevelInfo.Level = Math.Min(value, maxValue);
				var index = maxLevels.IndexOf(currentLevelInfo);

				if (index < 0)
				{
					maxLevels.Add(currentLevelInfo);
				}
				else
				{
					maxLevels[index] = currentLevelInfo;
				}

				if (value > maxValue)
				{
					throw new ArgumentOutOfRangeException(nameof(value), $"Custom maximum too high (limit: {maxValue} dB).");
				}
			}
		}

		public void Apply()
		{
			// The standard is updated before the observer is told, so listeners see the new
			// values.
			customStandard.SetMaximumLevels(transducerType, maxLevels);
			maxLevelsChangeObserver.NotifyChange();
		}

		public bool ValidateValue(OutputTransducer outputTransducer)
		{
			// Passes whenever no maximum is set, because Maximum then returns int.MinValue.
			var value = realCalibrationValues.GetCalibrationValue(outputTransducer, Signal, Frequency, Filter);
			return value >= Maximum;
		}
		#endregion

		#region IMeasurement Members
		public int MeasurementId => 0x40010003;

		public event EndMeasurementDelegate EndMeasurement = i => { };

		public Type GetInterfaceType => typeof(ICustomMaximum);

		public bool GetFeatureSupported(string name)
		{
			return false;
		}

		public bool Running => audiometer.Running;

		public void Start()
		{
			// Throws when another measurement holds the measurement logic; nothing is started in
			// that case.
			if (!measurementLogic.RequestStart(this))
			{
				throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);
			}

			audiometer.Start();
			audiometer.LoadWaveStreamInternalSound(calibrationToneData);
			audiometer.VirtualChannel1.Mute = false;
			hardwareChannel.ToneSwitch = true;
		}

		public void Stop()
		{
			// Channel commands are sent only while the hardware is connected and the audiometer
			// runs, but Stop is always called.
			if (hardwareControl.Connected && audiometer.Running)
			{
				audiometer.VirtualChannel1.Mute = true;
				hardwareChannel.ToneSwitch = false;
			}

			audiometer.Stop();
		}
		#endregion

		/// <summary>
		/// A single stream shared by every instance.
		/// </summary>
		private static readonly MemoryStream calibrationToneData = new MemoryStream(WaveResources.Calibration_1k_Hz_Warble);
	}
}
