using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of EaerDrumStatus in otoscopy
	/// </summary>
	public class Eardrum
	{
		/// <summary>
		/// UnremarkableEarSide
		/// </summary>
		public EarSide UnremarkableEarSide { get; set; }

		/// <summary>
		/// CentralDefectEarSide
		/// </summary>
		public EarSide CentralDefectEarSide { get; set; }

		/// <summary>
		/// MarginalDefectEarSide
		/// </summary>
		public EarSide MarginalDefectEarSide { get; set; }

		/// <summary>
		/// ConditionAfterSurgeryEarSide
		/// </summary>
		public EarSide ConditionAfterSurgeryEarSide { get; set; }

		/// <summary>
		/// NotAssessableEarSide
		/// </summary>
		public EarSide NotAssessableEarSide { get; set; }
	}
}
