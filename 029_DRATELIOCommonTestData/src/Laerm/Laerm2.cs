using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Laerm2
	/// </summary>
	public class Laerm2 : LaermBase
	{
		/// <summary>
		/// Otoscopy
		/// </summary>
		public Otoscopy Otoscopy { get; set; }
		
		/// <summary>
		/// Assessment
		/// </summary>
		public Assessment2 Assessment { get; set; }
	}
}
