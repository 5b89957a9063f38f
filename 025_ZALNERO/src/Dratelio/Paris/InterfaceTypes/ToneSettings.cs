/*
 * Supplies the tone audiometry factory settings for one region as a flat set of properties that
 * XML serialization reads and writes. The internal constructor assigns the common baseline; no
 * region is known to differ from it for tone tests, so every region gets the baseline. The public
 * parameterless constructor assigns nothing and is meant for deserialization.
 */
using Dratelio.Common.Communication;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// This class represents the settings used for tone audiometry
	/// </summary>
	public class ToneSettings : IToneSettings
	{
		/// <summary>
		/// Constructor for xml serialization
		/// </summary>
		public ToneSettings()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		internal ToneSettings(Region region)
		{
			// Every value below is assigned without reading region, so a ToneSettings built for
			// any region holds the same values as one built for any other.
			IsStimModeInterrupter = false;
			// The type name is qualified because inside this class PresenterDuration names the
			// property, not the enum; the same holds for PulseLength, BoneLineStyle,
			// FrequencyControl and PtaCalculationMethod below.
			PresenterDuration = Paris.InterfaceTypes.PresenterDuration.Duration1000;
			// The two ears start with different simple signals: tone on the right, noise on the
			// left.
			RightEarDefaultSimpleSignal = ToneAudiometrySignal.Tone;
			LeftEarDefaultSimpleSignal = ToneAudiometrySignal.Noise;
			DisplayMode = ToneAudiometryDisplayMode.TwoAudiograms;
			IsMaskingTableOn = false;
			PulseLength = Paris.InterfaceTypes.PulseLength.PulseLength250ms;
			DefaultToneSignalType = ToneSignalType.Steady;
			BoneLineStyle = Paris.InterfaceTypes.BoneLineStyle.Dashed;
			// FrequencyControl and FrequencyAfterStore share the FrequencyControl enum and both
			// default to Remain.
			FrequencyControl = Paris.InterfaceTypes.FrequencyControl.Remain;
			FrequencyAfterStore = Paris.InterfaceTypes.FrequencyControl.Remain;
			// Tone starts at 30 and noise at 0, so a fresh session presents tone with no noise
			// level.
			ToneDefaultLevel = 30;
			NoiseDefaultLevel = 0;
			LevelAfterStore = LevelChange.Remain;

			// All ten air conduction flags are enabled; each frequency has its own bool property,
			// so enabling a new frequency means adding both a property and an assignment here.
			IsFrequencyEnabledAC125Hz = true;
			IsFrequencyEnabledAC250Hz = true;
			IsFrequencyEnabledAC500Hz = true;
			IsFrequencyEnabledAC750Hz = true;
			IsFrequencyEnabledAC1500Hz = true;
			IsFrequencyEnabledAC2000Hz = true;
			IsFrequencyEnabledAC3000Hz = true;
			IsFrequencyEnabledAC4000Hz = true;
			IsFrequencyEnabledAC6000Hz = true;
			IsFrequencyEnabledAC8000Hz = true;
			// Bone conduction is tested from 250 to 4000 Hz.
			IsFrequencyEnabledBC125Hz = false;
			IsFrequencyEnabledBC250Hz = true;
			IsFrequencyEnabledBC500Hz = true;
			IsFrequencyEnabledBC750Hz = true;
			IsFrequencyEnabledBC1500Hz = true;
			IsFrequencyEnabledBC2000Hz = true;
			IsFrequencyEnabledBC3000Hz = true;
			IsFrequencyEnabledBC4000Hz = true;
			IsFrequencyEnabledBC6000Hz = false;
			IsFrequencyEnabledBC8000Hz = false;
			// ResetToDefaultFrequency and ResetToDefaultLevel both start false.
			ResetToDefaultFrequency = false;

			// The pure-tone average over 500, 1000 and 2000 Hz; unused slots are 0.
			PtaAcFrequency1 = 500;
			PtaAcFrequency2 = 1000;
			PtaAcFrequency3 = 2000;
			// Bone conduction averages the same three frequencies as air conduction.
			PtaBcFrequency1 = 500;
			PtaBcFrequency2 = 1000;
			PtaBcFrequency3 = 2000;
			// Slots 4 to 8 of both averages are never assigned here and keep the int default of 0.
			PtaCalculationMethod = Paris.InterfaceTypes.PtaCalculationMethod.Standard;

			// Both monitor levels start at 0.
			MonitorLevelTone = 0;
			MonitorLevelNoise = 0;
			// NarrowBand maps to Signal.NarrowBandNoise through ToneNoiseTypeExtensions.ToSignal.
			NoiseType = ToneNoiseType.NarrowBand;
			ResetToDefaultLevel = false;
		}

		// XML read/writable
		public bool IsStimModeInterrupter { get; set; }
		/// <summary>
		/// Enum settings are held as AppLibEnum wrappers; NoiseType is read back through its
		/// ToSignal overload, which unwraps the value first.
		/// </summary>
		public AppLibEnum<PresenterDuration> PresenterDuration { get; set; }
		public AppLibEnum<ToneAudiometrySignal> RightEarDefaultSimpleSignal { get; set; }
		public AppLibEnum<ToneAudiometrySignal> LeftEarDefaultSimpleSignal { get; set; }
		public AppLibEnum<ToneAudiometryDisplayMode> DisplayMode { get; set; }
		public bool IsMaskingTableOn { get; set; }
		public AppLibEnum<PulseLength> PulseLength { get; set; }
		public AppLibEnum<ToneSignalType> DefaultToneSignalType { get; set; }
		public AppLibEnum<BoneLineStyle> BoneLineStyle { get; set; }
		public AppLibEnum<FrequencyControl> FrequencyControl { get; set; }
		public AppLibEnum<FrequencyControl> FrequencyAfterStore { get; set; }
		public int ToneDefaultLevel { get; set; }
		public int NoiseDefaultLevel { get; set; }
		public AppLibEnum<LevelChange> LevelAfterStore { get; set; }
		/// <summary>
		/// With the parameterless constructor every flag stays false and every int stays 0 until
		/// XML deserialization sets them, so a partly written file leaves those frequencies
		/// disabled.
		/// </summary>
		public bool IsFrequencyEnabledAC125Hz { get; set; }
		public bool IsFrequencyEnabledAC250Hz { get; set; }
		public bool IsFrequencyEnabledAC500Hz { get; set; }
		public bool IsFrequencyEnabledAC750Hz { get; set; }
		public bool IsFrequencyEnabledAC1500Hz { get; set; }
		public bool IsFrequencyEnabledAC2000Hz { get; set; }
		public bool IsFrequencyEnabledAC3000Hz { get; set; }
		public bool IsFrequencyEnabledAC4000Hz { get; set; }
		public bool IsFrequencyEnabledAC6000Hz { get; set; }
		public bool IsFrequencyEnabledAC8000Hz { get; set; }
		public bool IsFrequencyEnabledBC125Hz { get; set; }
		public bool IsFrequencyEnabledBC250Hz { get; set; }
		public bool IsFrequencyEnabledBC500Hz { get; set; }
		public bool IsFrequencyEnabledBC750Hz { get; set; }
		public bool IsFrequencyEnabledBC1500Hz { get; set; }
		public bool IsFrequencyEnabledBC2000Hz { get; set; }
		public bool IsFrequencyEnabledBC3000Hz { get; set; }
		public bool IsFrequencyEnabledBC4000Hz { get; set; }
		public bool IsFrequencyEnabledBC6000Hz { get; set; }
		public bool IsFrequencyEnabledBC8000Hz { get; set; }
		public bool ResetToDefaultFrequency { get; set; }
		/// <summary>
		/// Eight slots per conduction type hold the frequencies of the pure-tone average; the
		/// defaults fill only the first three.
		/// </summary>
		public int PtaAcFrequency1 { get; set; }
		public int PtaAcFrequency2 { get; set; }
		public int PtaAcFrequency3 { get; set; }
		public int PtaAcFrequency4 { get; set; }
		public int PtaAcFrequency5 { get; set; }
		public int PtaAcFrequency6 { get; set; }
		public int PtaAcFrequency7 { get; set; }
		public int PtaAcFrequency8 { get; set; }
		public int PtaBcFrequency1 { get; set; }
		public int PtaBcFrequency2 { get; set; }
		public int PtaBcFrequency3 { get; set; }
		public int PtaBcFrequency4 { get; set; }
		public int PtaBcFrequency5 { get; set; }
		public int PtaBcFrequency6 { get; set; }
		public int PtaBcFrequency7 { get; set; }
		public int PtaBcFrequency8 { get; set; }
		/// <summary>
		/// PtaCalculationMethod is set to Standard by the regional constructor.
		/// </summary>
		public AppLibEnum<PtaCalculationMethod> PtaCalculationMethod { get; set; }
		public int MonitorLevelTone { get; set; }
		public int MonitorLevelNoise { get; set; }
		/// <summary>
		/// A stored value outside White and NarrowBand makes ToSignal throw
		/// ArgumentOutOfRangeException instead of returning a default.
		/// </summary>
		public AppLibEnum<ToneNoiseType> NoiseType { get; set; }
		public bool ResetToDefaultLevel { get; set; }
	}
}
