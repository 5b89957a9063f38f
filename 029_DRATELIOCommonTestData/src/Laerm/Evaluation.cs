/*
 * A plain settable record of evaluation flags, with paired right/left booleans and no logic
 * linking any of its values.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Laerm
{
	public class Evaluation
	{
		public bool RightHasDeteriorated { get; set; }

		public bool LeftHasDeteriorated { get; set; }

		public bool RightIsBelowLastFindings { get; set; }

		public bool LeftIsBelowLastFindings { get; set; }

		public bool RightIsBelowReference { get; set; }

		public bool LeftIsBelowReference { get; set; }

		public bool HearingLossAt2000Hz { get; set; }

		/// <summary>
		/// Unlike the nullable Response fields elsewhere, this one cannot be null, so it defaults
		/// to the enum's zero value.
		/// </summary>
		public Response HearingProtectionSufficient { get; set; }

		public bool Laerm2IsRecommended { get; set; }
	}
}
