using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Impedance.Measurements
{
	/// <summary>
	/// Class-Structure of the Impedanz Reflex
	/// </summary>
	public class Reflex
	{
		/// <summary>
		/// Returns the idividual earside of the messured Reflex.
		/// Possbile Values are: Left, Right, Both, Undefined
		/// </summary>
		public EarSide EarSide { get; set; }

		/// <summary>
		/// Gibt den stop value of the Reflexmessung in dB SPL.
		/// </summary>
		public double EndLevel { get; set; }

		/// <summary>
		/// Gibt die abgefragt Frequenz der Impedanz Reflexmessung in Hertz.
		/// </summary>
		public int Frequency { get; set; }

		/// <summary>
		/// Wird von der Top-Level Anwendung verwendet.
		/// <para />
		/// Gibt an, ob die darunter liegende Schicht auf Reflex-Autotester Standard arbeitet
		/// und von der Top-Level Anwendung, ob der Anstieg ist die geerbte Node vorzeitig reversiert werden.
		/// </summary>
		public bool IsReversed { get; set; }

		/// <summary>
		/// Gibt den Einstiegswert der Reflexmessung in dB SPL.
		/// </summary>
		public double Level { get; set; }

		public string DratelioDBIDMessen { get; set; }

		/// <summary>
		/// Gibt die Dauer der Stimulus-Off-time in Millisekunden an.
		/// <para/>
		/// Wird nur im Continuous-Pulse- und im Pulse-Mode verwendet.
		/// </summary>
		public int OffDuration { get; set; }

		/// <summary>
		/// Gibt die Dauer der Stimulus-On-time in Millisekunden an.
		/// <para/>
		/// Wird nur im Continuous-Pulse- und im Pulse-Mode verwendet.
		/// </summary>
		public int OnDuration { get; set; }

		/// <summary>
		/// Gibt a value der derzeitige Modus der Impedanz Reflexmessung?
		/// </summary>
		public ReflexMode Mode { get; set; }

		/// <summary>
		/// Gibt die Anzahl der Werte in XAxisData and YAxisData.
		/// </summary>
		public int NumberOfPoints { get; set; }

		/// <summary>
		/// Gibt den konfigurierten Sensitivität der Ipedanz Reflexmessung 
		/// </summary>
		public double Sensitivity { get; set; }

		/// <summary>
		/// Gibt an, ob die Ohrenseiten vertauscht sind
		/// </summary>
		public bool? ShowEarSidesInterchanged { get; set; }

		/// <summary>
		/// Gibt den Startwert Reflexmessung in dB SPL.
		/// </summary>
		public double StartLevel { get; set; }

		/// <summary>
		/// Gibt den derzeitige Ergebniss der Reflexmessung.
		/// </summary>
		[XmlElement]
		public MeasurementStatus? Status { get; set; }

		public StimulusType StimulusType { get; set; }

		/// <summary>
		/// Gibt an, ob der Reflex ANSI Pulsed oder Continuous Pulsed ist.
		/// </summary>
		[XmlElement]
		public ReflexPulseType? PulseType { get; set; }

		/// <summary>
		/// Wird von der Top-Level Anwendung verwendet.
		/// <para />
		/// Gibt an, ob die Daten abgelesen werden, weil sie in einer Tabellenansicht angezeigt werden sollen.
		/// </summary>
		public bool TableModeView { get; set; }

		/// <summary>
		/// Gibt den Wert der X-Achse in dB SPL.
		/// </summary>
		public double[] XAxisData { get; set; }

		/// <summary>
		/// Gibt den Wert der Y-Achse in dB SPL.
		/// </summary>
		public double[] YAxisData { get; set; }
	}
}
