using DRATELIO.Common.TestData.Enums;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Oae
{
	/// <summary>
	/// Class-Structure of one OtoacousticEmission
	/// <para />
	/// Handcoding necessary! Do not overwrite!
	/// </summary>
	public class OtoacousticEmission
	{
		/// <summary>
		/// Gibt die Art der OAE an.
		/// </summary>
		public OaeSimpleType Type { get; set; }

		/// <summary>
		/// Das Testsignal1 wie vom Benutzer eingestellt.
		/// </summary>
		[XmlElement]
		[System.ComponentModel.DefaultValue(null)]
		public int? TargetSoundPressureLevel1 { get; set; }

		/// <summary>
		/// Das Testsignal2 wie vom Benutzer eingestellt.
		/// </summary>
		[XmlElement]
		[System.ComponentModel.DefaultValue(null)]
		public int? TargetSoundPressureLevel2 { get; set; }

		/// <summary>
		/// For linear mode, this is the primary frequency in Hertz. For DPOAE modes, this is the F2 frequency (Stimulus Tone 2).
		/// </summary>
		public int Peak { get; set; }

		/// <summary>
		/// Die gesamte Anzahl Messzeit in Sekunden. Für Linear-Mode und DPOAE-Scan nicht verwendet.
		/// </summary>
		public int Duration { get; set; }

		/// <summary>
		/// Für künftige Erweiterung; derzeit nicht in Verwendung.
		/// </summary>
		public int? MaxDuration { get; set; }

		/// <summary>
		/// Hat natürlich nichts mit der Mittelung zu tun.
		/// Wird für Instrumenten GraphTyp verwendet.
		/// </summary>
		public double AveragingTime { get; set; }

		/// <summary>
		/// Die Seite des OhrenSelektors für Messung.
		/// </summary>
		public EarSide EarSide { get; set; }

		/// <summary>
		/// Das Resultat für die Messung.
		/// </summary>
		[XmlElement]
		public MeasurementStatus? Result { get; set; }

		/// <summary>
		/// Enthält den Unvollständigkeitsgrund für die Ausgabe.
		/// </summary>
		public ReasonForIncompleteOutcome? ReasonForIncompleteOutcome { get; set; }

		/// <summary>
		/// Gibt die verwendete TEOAE Namen an (Standard, Wide-Band, etc.).
		/// </summary>
		public int RecordVersion { get; set; }

		/// <summary>
		/// Ab welcher Amplituden-Höhe soll getestet werden
		/// <para />
		/// Handcodierung; nicht überschreiben!
		/// </summary>
		[XmlElement]
		[System.ComponentModel.DefaultValue(null)]
		public int? MinPassSetting { get; set; }

		/// <summary>
		/// Der SNR für das bestandene Resultat
		/// </summary>
		public int? PassSignalToNoiseRatio { get; set; }

		/// <summary>
		/// Die Anzahl der Frequenzanalysen.
		/// </summary>
		public int NumberFrequencies { get; set; }

		/// <summary>
		/// Gibt den Protokolltyp an
		/// </summary>
		public OaeProtocolType ProtocolType { get; set; }

		/// <summary>
		/// Gibt den Protokollnamen an.
		/// </summary>
		public string ProtocolName { get; set; }

		/// <summary>
		/// Gibt an, ob das Standard-Protokoll modifiziert wurde.
		/// </summary>
		public bool IsProtocolModified { get; set; }

		/// <summary>
		/// Ob das Messen gestoppt werden kann, wenn entweder Ohr genug OAEs hat.
		/// </summary>
		public bool? AutoStop { get; set; }

		/// <summary>
		/// Gibt an, ob die Frequenzreihenfolge umgekehrt ist.
		/// </summary>
		public bool? ReverseFrequency { get; set; }

		/// <summary>
		/// Das DPOAE-Ergebnis basiert nur auf die Frequenz mit hohem SNR, welche nicht unbedingt die primary-Frequenz sein muss.
		/// In dem Fall muss dieser Wert auf null gesetzt werden.
		/// </summary>
		public int PassFrequency { get; set; }

		/// <summary>
		/// Gibt den Wert der Probenstabilität an.
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public int? ProbeStability { get; set; }

		/// <summary>
		/// Gibt die Toleranz
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public int? Tolerance { get; set; }

		/// <summary>
		/// Gibt die Wahrscheinlichkeit ob das Stimulus eine korrekte OAE in der Ohrmuschel erzeugt hat.
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public int? WaveReproducibility { get; set; }

		/// <summary>
		/// Gibt den F1-/F2-Verhältnis für die DPOAE an
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public double? F1F2Ratio { get; set; }

		/// <summary>
		/// Gibt den RMS Noise Limit an
		/// <para/>
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public double? RmsNoiseLimit { get; set; }

		/// <summary>
		/// Ein Array von Frequenz-Einträgen
		/// </summary>
		public Frequency[] Frequencies { get; set; }

		/// <summary>
		/// Gibt den Typ der grafischen Darstellung des Messvorgangs an.
		/// </summary>
		public InstrumentGraphType InstrumentGraphType { get; set; }

		/// <summary>
		/// Gibt an welche Art von Stimulus gesendet worden ist.
		/// <para />
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public OaeStimulusType? StimulusType { get; set; }

		/// <summary>
		/// Gibt den Qualitätsfaktor
		/// <para />
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public int? Quality { get;set; }

		/// <summary>
		/// Gibt den Artifakts-Anzahl
		/// <para />
		/// Achtung: Handcodierung; nicht überschreiben.
		/// </summary>
		public int? Artifacts { get; set; }

		/// <summary>
		/// Die Original-Knoten-ID im Dratelio-Tabelle abgefragte ID.
		/// </summary>
		public int DratelioTableId { get; set; }

		/// <summary>
		/// Der verwendete Schallwandler.
		/// </summary>
		public TransducerType Transducer { get; set; } = TransducerType.ER36;
	}
}
