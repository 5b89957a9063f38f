using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Oae
{
	/// <summary>
	/// Class-Structure of individual Frequency
	/// </summary>
	public class Frequency
	{
		/// <summary>
		/// Gibt den Sound Pressure Level 1 des Stimulias Ton1 der OAE an
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		[XmlElement]
		[System.ComponentModel.DefaultValue(null)]
		public int? SoundPressureLevel1 { get; set; }

		/// <summary>
		/// Gibt den Sound Pressure Level 2 des Stimulias Ton2 der OAE an
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		[XmlElement]
		[System.ComponentModel.DefaultValue(null)]
		public int? SoundPressureLevel2 { get; set; }

		/// <summary>
		/// Gibt das gemessene NoiseFloor wert
		/// </summary>
		public double NoiseFloor { get; set; }

		/// <summary>
		/// Gibt das gemessene DistortionProduct (OAE) wert
		/// </summary>
		public double DistortionProduct { get; set; }

		/// <summary>
		/// Anzahl akzeptierter Blöcke für das letzte Messergebnis
		/// </summary>
		public int NumberOfBlockAcceptedPercent { get; set; }

		/// <summary>
		/// Gibt das gemessene SignalToNoise Ratio
		/// </summary>
		public double SignalToNoiseRatio { get; set; }

		///<summary>
		/// Informiert über den Mindest-SnR-Wert (SNR) der bei quercheck_advanced übergeben wurde
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public double? MinimumSnr { get; set; }

		/// <summary>
		/// Informiert über den Mindest-OAE-Wert der bei quercheck_advanced übergeben wurde
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public double? MinimumOae { get; set; }

		/// <summary>
		/// Die Zuverlässigkeit (Reliabilität) der Frequenz.
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public double? Reliability { get; set; }

		/// <summary>
		/// Zeigt den Messstauts jeder einzelne Frequenz an.
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		[XmlElement]
		public MeasurementStatus? Status { get; set; }

		/// <summary>
		/// OAE-Amplitude in dB SPL
		/// </summary>
		[XmlAttribute]
		public double Value { get; set; }
	}
}
