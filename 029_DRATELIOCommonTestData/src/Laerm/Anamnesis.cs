using DRATELIO.Common.TestData.Enums;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Anamnesis
	/// </summary>
	public class Anamnesis
	{
		/// <summary>
		/// Noise Interruption
		/// </summary>
		public Response? NoiseInterruption { get; set; }

		/// <summary>
		/// WorkYearsInLoudNoise
		/// </summary>
		public int? WorkYearsInLoudNoise { get; set; }

		/// <summary>
		/// OtherYearsInLoudNoise
		/// </summary>
		public int? OtherYearsInLoudNoise { get; set; }

		/// <summary>
		/// OtherLoudNoiseOrigin
		/// </summary>
		public string OtherLoudNoiseOrigin { get; set; }

		/// <summary>
		/// EarSurgery
		/// </summary>
		public Response? EarSurgery { get; set; }

		/// <summary>
		/// EarSurgeryYear
		/// </summary>
		public int? EarSurgeryYear { get; set; }
		
		/// <summary>
		/// EarSurgeryType
		/// </summary>
		public string EarSurgeryType { get; set; }

		/// <summary>
		/// DefectiveHearing
		/// </summary>
		public Response? DefectiveHearing { get; set; }

		/// <summary>
		/// DefectiveHearingYear
		/// </summary>
		public int? DefectiveHearingYear { get; set; }

		/// <summary>
		/// SuspectedMeniere
		/// </summary>
		public Response? SuspectedMeniere { get; set; }

		/// <summary>
		/// EarNoise
		/// </summary>
		public Response? EarNoise { get; set; }

		/// <summary>
		/// EarNoiseYear
		/// </summary>
		public int? EarNoiseYear { get; set; }

		/// <summary>
		/// EarInflammation
		/// </summary>
		public Response? EarInflammation { get; set; }

		/// <summary>
		/// MonthsSinceEarInflammation
		/// </summary>
		public int? MonthsSinceEarInflammation { get; set; }

		/// <summary>
		/// EarInflammationType
		/// </summary>
		public string EarInflammationType { get; set; }

		/// <summary>
		/// AcuteHearingLoss
		/// </summary>
		public Response? AcuteHearingLoss { get; set; }

		/// <summary>
		/// AcuteHearingLossYear
		/// </summary>
		public int? AcuteHearingLossYear { get; set; }

		/// <summary>
		/// SubjectiveHearingLoss
		/// </summary>
		public Response? SubjectiveHearingLoss { get; set; }

		/// <summary>
		/// SubjectiveHearingLossYear
		/// </summary>
		public int? SubjectiveHearingLossYear { get; set; }

		/// <summary>
		/// DefectiveHearingOrigins
		/// </summary>
		[XmlArray(IsNullable = true)]
		[XmlArrayItem(nameof(DefectiveHearingOrigin))]
		public DefectiveHearingOrigin[] DefectiveHearingOrigins { get; set; }
		
		/// <summary>
		/// OtherDefectiveHearingOrigin
		/// </summary>
		public string OtherDefectiveHearingOrigin { get; set; }
	}
}
