using System;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Assessment Page 2
	/// </summary>
	public class Assessment2
	{
		/// <summary>
		/// LastFinding
		/// </summary>
		public DateTime? LastFinding { get; set; }

		/// <summary>
		/// RequiresLaerm3Examination
		/// </summary>
		public Response? RequiresLaerm3Examination { get; set; }

		/// <summary>
		/// Result
		/// </summary>
		public AssessmentResult? Result { get; set; }

		/// <summary>
		/// MonthsUntilNextExamination
		/// </summary>
		public int? MonthsUntilNextExamination { get; set; }

		/// <summary>
		/// NextExaminationType
		/// </summary>
		public LaermType? NextExaminationType { get; set; }

		/// <summary>
		/// HearingProtectionRecommendation
		/// </summary>
		public bool HearingProtectionRecommendation { get; set; }

		/// <summary>
		/// MonitorHearingProtectionUsage
		/// </summary>
		public bool MonitorHearingProtectionUsage { get; set; }

		/// <summary>
		/// FurtherObligations
		/// </summary>
		public string FurtherObligations { get; set; }

		/// <summary>
		/// FindingsSuggestingActivityChanges
		/// </summary>
		public string FindingsSuggestingActivityChanges { get; set; }

		/// <summary>
		/// AssessmentResultReasons
		/// </summary>
		[XmlArray(IsNullable = true)]
		[XmlArrayItem(nameof(AssessmentResultReason))]
		public AssessmentResultReason[] AssessmentResultReasons { get; set; }
	}
}
