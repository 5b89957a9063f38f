using DRATELIO.Common.TestData.Enums;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Workplace
	/// </summary>
	public class Workplace
	{
		/// <summary>
		/// TypeOfActivity
		/// </summary>
		public string TypeOfActivity { get; set; }

		/// <summary>
		/// NoiseExposure
		/// </summary>
		public NoiseExposure? NoiseExposure { get; set; }

		/// <summary>
		/// DailyNoiseExposureLevel
		/// </summary>
		public NoiseExposureLevel? DailyNoiseExposureLevel { get; set; }

		/// <summary>
		/// PeakSoundPressureLevel
		/// </summary>
		public string PeakSoundPressureLevel { get; set; }

		/// <summary>
		/// NoiseFrequencies
		/// </summary>
		[XmlArray(IsNullable = true)]
		[XmlArrayItem(nameof(NoiseFrequency))]
		public NoiseFrequency[] NoiseFrequencies { get; set; }

		/// <summary>
		/// OtotoxicSubstancesExposure
		/// </summary>
		public bool OtotoxicSubstancesExposure { get; set; }

		/// <summary>
		/// OtotoxicSubstances
		/// </summary>
		public string OtotoxicSubstances { get; set; }

		/// <summary>
		/// Vibrations
		/// </summary>
		[XmlArray(IsNullable = true)]
		[XmlArrayItem("Vibration")]
		public Vibrations[] Vibrations { get; set; }

		/// <summary>
		/// HearingProtectionTypes
		/// </summary>
		[XmlArray(IsNullable = true)]
		[XmlArrayItem("HearingProtection")]
		public HearingProtectionType[] HearingProtectionTypes { get; set; }

		/// <summary>
		/// HearingProtection
		/// </summary>
		public string HearingProtection { get; set; }
	}
}
