/*
 * Drives one output attenuator for a hardware attenuator test over channel 1. Every setter for
 * output, signal and frequency sends its command at once and then resends the test attenuation, so
 * the level is always applied to the current routing. Start silences the output and subscribes to
 * the device's extended-range and 50 % signal events; Stop unsubscribes them.
 */
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Extensions;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
	/// <summary>
	///     Test class that implements the logic of an output attenuator
	/// </summary>
	internal class OutputAttenuatorTest : IOutputAttenuator
	{
		private const ushort ToneSwitchCommandId = 1281;
		private const ushort PulseCommandId = 1283;

		private readonly CommunicationHelper communicationHelper;
		private DirectOutputTransducer output;
		private TestSignal signal;
		private int frequency;
		private bool toneSwitch;
		private bool pulse;
		private double attenuatorLevel;
		private readonly DirectOutputTransducerConverter outputConverter = new DirectOutputTransducerConverter();
		private readonly TestSignalConverter testSignalConverter = new TestSignalConverter();

		public OutputAttenuatorTest(CommunicationHelper communicationHelper)
		{
			this.communicationHelper = communicationHelper;
		}

		public DirectOutputTransducer Output
		{
			get { return output; }
			set
			{
				output = value;
				communicationHelper.SendChannel1(Command.SetOutput, outputConverter[output]);
				UpdateAttenuatorLevel();
			}
		}

		public TestSignal Signal
		{
			get { return signal; }
			set
			{
				signal = value;
				communicationHelper.SendChannel1(Command.SetSignal, testSignalConverter[signal]);
				UpdateAttenuatorLevel();
			}
		}

		public int Frequency
		{
			get { return frequency; }
			set
			{
				frequency = value;
				communicationHelper.SendChannel1(Command.SetFrequency, (ushort) frequency);
				UpdateAttenuatorLevel();
			}
		}

		public double AttenuatorLevel
		{
			get { return attenuatorLevel; }
			set
			{
				attenuatorLevel = value;
				UpdateAttenuatorLevel();
			}
		}

		public double CalibrationLevel { get; set; }
		public bool ExtentedRange { get; set; }

		public bool ToneSwitch
		{
			get { return toneSwitch; }
			set
			{
				toneSwitch = value;
				communicationHelper.SendChannel1((Command) ToneSwitchCommandId, (byte) (toneSwitch ? 1 : 0));
			}
		}

		public bool Pulse
		{
			get { return pulse; }
			set
			{
				pulse = value;

				// Always sends byte 1, followed by 2 when pulsing and 1 when steady.
				communicationHelper.SendChannel1((Command) PulseCommandId, (byte) 1, (byte) (pulse ? 2 : 1));
			}

		}

		public event SoundChangeDelegate SoundChange = i => { };

		public void Start()
		{
			// Set on the field only, so 120 reaches the device with the next setter that calls
			// UpdateAttenuatorLevel.
			attenuatorLevel = 120;
			SoundChange(false);
			// The Plus20dB event writes ExtentedRange directly, so a value set from outside is
			// overwritten on the next event.
			communicationHelper.SetEventReceiver(Event.Plus20dB, parameters => { ExtentedRange = parameters.ReadBoolean(); });
			communicationHelper.SendChannel1(Command.SetOutputLevel, (float) 0);
			communicationHelper.SendChannel1(Command.SetToneSwitch, (byte) 0);
			// Subscribed after the output level and tone switch are off; each 50 % signal flag is
			// forwarded to SoundChange.
			communicationHelper.SetEventReceiver(Event.Signal50Percent, parameters => SoundChange(parameters.ReadBoolean()));
		}

		public void Stop()
		{
			// Without a connection the receivers stay registered and nothing is sent.
			if (!communicationHelper.IsConnected)
				return;

			communicationHelper.RemoveEventReceiver(Event.Signal50Percent);
			communicationHelper.RemoveEventReceiver(Event.Plus20dB);
		}

		private void UpdateAttenuatorLevel()
		{
			// The level is sent as a float, so the double value is narrowed before sending.
			communicationHelper.SendChannel1(Command.CalibTestAttn, (float) attenuatorLevel);
		}
	}
}
