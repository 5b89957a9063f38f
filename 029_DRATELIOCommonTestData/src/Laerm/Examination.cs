using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Examination
	/// </summary>
	public class Examination
	{
		/// <summary>
		/// Art der Untersuchung
		/// </summary>
		public CheckupType? CheckupType { get; set; }
		
		/// <summary>
		/// Type of Examination
		/// </summary>
		public ExaminationType? ExaminationType { get; set; }
	}
}
