using System;
using DRATELIO.Common.TestData.Enums;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Assessment Page 1
	/// </summary>
	public class Assessment1
	{
		/// <summary>
		/// LastFinding
		/// </summary>
		public DateTime? LastFinding { get; set; }

		/// <summary>
		/// NextAppointment
		/// </summary>
		public DateTime? NextAppointment { get; set; }

		/// <summary>
		/// MeasuresFindings
		/// </summary>
		public string MeasuresFindings { get; set; }

		/// <summary>
		/// HearingProtectionNotes
		/// </summary>
		public string HearingProtectionNotes { get; set; }

		/// <summary>
		/// RequiresSupplementaryExamination
		/// </summary>
		public Response? RequiresSupplementaryExamination { get; set; }

		/// <summary>
		/// Erhöhte Hörverlustsumme
		/// </summary>
		public bool IncreasedHearingLossSum { get; set; }

		/// <summary>
		/// Hörverlust bei 2 kHz ist zu hoch
		/// </summary>
		public bool HearingLossAt2kHzTooHigh { get; set; }

		/// <summary>
		/// Hörverlust größer als in Tabelle 1 oder 2
		/// </summary>
		public bool HearingLossGreaterThanTable1Or2 { get; set; }

		/// <summary>
		/// AnamnesisQuestionNumber
		/// </summary>
		public int? AnamnesisQuestionNumber { get; set; }

		/// <summary>
		/// OuterEarConspicuous
		/// </summary>
		public bool OuterEarConspicuous { get; set; }
	}
}
