using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Counselling
	/// </summary>
	public class Counseling
	{
		/// <summary>
		/// HearingProtectionPresent
		/// </summary>
		public Response? HearingProtectionPresent { get; set; }

		/// <summary>
		/// KeepHearingProtection
		/// </summary>
		public Response? KeepHearingProtection { get; set; }

		/// <summary>
		/// HearingProtectionDeficiencies
		/// </summary>
		public string HearingProtectionDeficiencies { get; set; }

		/// <summary>
		/// FurtherCounseling
		/// </summary>
		public string FurtherCounseling { get; set; }
	}
}
