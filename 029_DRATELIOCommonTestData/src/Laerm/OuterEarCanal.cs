using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Otoscopy.OuterEarCanal
	/// </summary>
	public class OuterEarCanal
	{
		/// <summary>
		/// Unauffällig
		/// </summary>
		public EarSide UnremarkableEarSide { get; set; }

		/// <summary>
		/// Sehr eng
		/// </summary>
		public EarSide VeryNarrowEarSide { get; set; }

		/// <summary>
		/// Feucht
		/// </summary>
		public EarSide DampEarSide { get; set; }
	}
}
