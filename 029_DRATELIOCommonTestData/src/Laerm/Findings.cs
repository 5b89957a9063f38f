using DRATELIO.Common.TestData.Enums;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Assessment uf the Findings
	/// </summary>
	public class Findings
	{
		/// <summary>
		/// Beurteilung des Audiogramms für das rechte Ohr.
		/// </summary>
		public MeasurementStatus? RightEarStatus { get; set; }

		/// <summary>
		/// Beurteilung des Audiogramms für das linke Ohr.
		/// </summary>
		public MeasurementStatus? LeftEarStatus { get; set; }
	}
}
