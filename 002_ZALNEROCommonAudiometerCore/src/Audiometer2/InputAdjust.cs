/*
 * Stores an input level for each sound source and, only while the audiometer is running, pushes it
 * to the hardware. Analog sources become a damping value on each analog input mapped to them. The
 * two microphone types become one linear gain on the wave file playback. The stored levels let
 * GetAdjustment read the last value and let UpdateInputCalibration apply it again.
 */
using System;
using System.Linq;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using ZALNERO.Common.CommonTools.CollectionTools;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
	internal class InputAdjust : IInputAdjust
	{
		private readonly IAudiometer2 audiometer;
		private readonly IHardwareIndexProvider hardwareIndexProvider;
		private readonly IAudiometerControl audiometerControl;
		private readonly IWaveFileControl waveFileControl;
		/// <summary>
		/// Last requested level per signal type, kept even while not running; GetAdjustment and
		/// UpdateInputCalibration read it back.
		/// </summary>
		private readonly SimpleDictionary<SignalType, double> inputCalibrations = new SimpleDictionary<SignalType, double>();
		public event Action<SignalType, double> AdjustmentChanged = (i, j) => { };

		public InputAdjust(IAudiometer2 audiometer, IHardwareIndexProvider hardwareIndexProvider, IHardwareControl hardwareControl)
		{
			this.audiometer = audiometer;
			this.hardwareIndexProvider = hardwareIndexProvider;
			audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();
			waveFileControl = hardwareControl.GetControlInterface<IWaveFileControl>();
		}

		public void SetAdjustment(SignalType signalType, double inputLevel)
		{
			// Level 30 gives damping 0, and level 20 gives damping 10.
			double inputDamping = 30 - inputLevel;

			switch (signalType)
			{
				case SignalType.LeftHeadphone:
				case SignalType.RightHeadphone:
				case SignalType.LeftInsertPhone:
				case SignalType.RightInsertPhone:
				case SignalType.SoundField:
				case SignalType.PatientInterface:
					inputCalibrations[signalType] = inputLevel;
					// When not running the level is only stored; the early return also skips
					// AdjustmentChanged.
					if (!audiometer.Running)
						return;

					// Indexes past the end of AnalogInputs are skipped. Each input adds its own
					// calibration offset, so damping 10 with offset 1.5 gives 11.5.
					foreach (int index in hardwareIndexProvider.GetInputIndexes(signalType).Where(i => audiometerControl.AnalogInputs.Length > i))
						audiometerControl.AnalogInputs[index].InputDamping = inputDamping + hardwareIndexProvider.GetInputCalibrationOffset(index);

					break;
				case SignalType.LeftMicrophone:
				case SignalType.RightMicrophone:
					// Both microphone types share one stored level because they drive the single
					// wave file gain.
					inputCalibrations[SignalType.LeftMicrophone] = inputLevel;
					inputCalibrations[SignalType.RightMicrophone] = inputLevel;
					if (!audiometer.Running)
						return;

					// Converts damping in dB to linear amplitude: level 10 gives damping 20 and
					// gain 0.1; level 30 gives gain 1.
					waveFileControl.Gain = Math.Pow(10, -inputDamping / 20);
					break;
				default:
					throw new ArgumentException("Input must be an analog input or wave file input");
			}

			AdjustmentChanged(signalType, inputLevel);
		}

		public double GetAdjustment(SignalType signalType)
		{
			return inputCalibrations[signalType];
		}

		public void UpdateInputCalibration(SignalType signalType)
		{
			// Applies the stored level again; it reaches the hardware only if the audiometer is
			// running.
			SetAdjustment(signalType, inputCalibrations[signalType]);
		}
	}
}
