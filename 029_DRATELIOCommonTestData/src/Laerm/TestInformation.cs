using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Test-Information
	/// </summary>
	public class TestInformation
	{
		/// <summary>
		/// PulsedPresentation
		/// </summary>
		public bool PulsedPresentation { get; set; }

		/// <summary>
		/// ContinuousPresentation
		/// </summary>
		public bool ContinuousPresentation { get; set; }

		/// <summary>
		/// PatientResponseUncertain
		/// </summary>
		public bool PatientResponseUncertain { get; set; }

		/// <summary>
		/// ImpairedByNoise
		/// </summary>
		public bool ImpairedByNoise { get; set; }

		/// <summary>
		/// WeberTestResult
		/// </summary>
		public EarSide? WeberTestResult { get; set; }
	}
}
