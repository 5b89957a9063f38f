using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Otoscopy
	/// </summary>
	public class Otoscopy
	{
		/// <summary>
		/// Outer Ear Canal
		/// </summary>
		public OuterEarCanal OuterEarCanal { get; set; }

		/// <summary>
		/// Eardum
		/// </summary>
		public Eardrum Eardrum { get; set; }
	}
}
