using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Employer
	/// </summary>
	public class Employer
	{
		/// <summary>
		/// Insurance member number
		/// </summary>
		public string InsurerMemberId { get; set; }

		/// <summary>
		/// Insurance ID
		/// </summary>
		public string InsurerId { get; set; }

		/// <summary>
		/// Name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Address
		/// </summary>
		public Address Address { get; set; }
	}
}
