using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Laerm1 
	/// </summary>
	public class Laerm1 : LaermBase
	{
		/// <summary>
		/// Findings
		/// </summary>
		public Findings Findings { get; set; }

		/// <summary>
		/// Assessment
		/// </summary>
		public Assessment1 Assessment { get; set; }
	}
}
