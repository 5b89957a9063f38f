/*
 * Maps each audiometer signal type to a hardware signal type. Several sources can map to one type:
 * every headphone, insert phone, sound field and patient interface source becomes AnalogInput, and
 * both bone conductors share BoneConductor. Tones, notch, yellow and narrow band get differently
 * named counterparts, and AddSameNameValues runs after these explicit pairs.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using ZALNERO.Common.CommonTools.ConvertTools;
using AudiometerHardwareSignalType=ZALNERO.Common.HardwareControl.Hardware.SignalType;
using AudiometerSignalType=ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
	internal class SignalConverter : SingleConverter<AudiometerSignalType, AudiometerHardwareSignalType>
	{
		public SignalConverter()
		{
			Add(AudiometerSignalType.PureTone, AudiometerHardwareSignalType.Tone);
			Add(AudiometerSignalType.WarbleTone, AudiometerHardwareSignalType.Warble);

			// Six sources share AnalogInput; the physical inputs are chosen separately by signal
			// type, as InputAdjust does through GetInputIndexes.
			Add(AudiometerSignalType.LeftHeadphone, AudiometerHardwareSignalType.AnalogInput);
			Add(AudiometerSignalType.RightHeadphone, AudiometerHardwareSignalType.AnalogInput);
			Add(AudiometerSignalType.LeftInsertPhone, AudiometerHardwareSignalType.AnalogInput);
			Add(AudiometerSignalType.RightInsertPhone, AudiometerHardwareSignalType.AnalogInput);
			Add(AudiometerSignalType.PatientInterface, AudiometerHardwareSignalType.AnalogInput);
			Add(AudiometerSignalType.SoundField, AudiometerHardwareSignalType.AnalogInput);

			Add(AudiometerSignalType.Notch, AudiometerHardwareSignalType.Notch);
			Add(AudiometerSignalType.YellowTone, AudiometerHardwareSignalType.Yellow);

			Add(AudiometerSignalType.LeftBoneConductor, AudiometerHardwareSignalType.BoneConductor);
			Add(AudiometerSignalType.RightBoneConductor, AudiometerHardwareSignalType.BoneConductor);

			Add(AudiometerSignalType.NarrowBandNoise, AudiometerHardwareSignalType.NarrowBand);

			AddSameNameValues();
		}
	}
}
