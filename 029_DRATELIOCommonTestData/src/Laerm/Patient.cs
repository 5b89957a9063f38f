using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Patient
	/// </summary>
	public class Patient
	{
		/// <summary>
		/// Insurance number
		/// </summary>
		public string InsuranceNumber { get; set; }

		/// <summary>
		/// FirstName
		/// </summary>
		public string FirstName { get; set; }

		/// <summary>
		/// LastName
		/// </summary>
		public string LastName { get; set; }

		/// <summary>
		/// Birth name
		/// </summary>
		public string BirthName { get; set; }

		/// <summary>
		/// Nationality
		/// </summary>
		public string Nationality { get; set; }

		/// <summary>
		/// Address
		/// </summary>
		public Address Address { get; set; }
	}
}
