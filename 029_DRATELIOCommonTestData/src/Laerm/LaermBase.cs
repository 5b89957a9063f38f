using DRATELIO.Common.TestData.XML.Structure;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Abstract base class structure of any Laerm Test
	/// </summary>
	[XmlInclude(typeof(Laerm1))]
	[XmlInclude(typeof(Laerm2))]
	public abstract class LaermBase
	{
		/// <summary>
		/// Patient
		/// </summary>
		public Patient Patient { get; set; }

		/// <summary>
		/// Employer
		/// </summary>
		public Employer Employer { get; set; }

		/// <summary>
		/// Examination
		/// </summary>
		public Examination Examination { get; set; }

		/// <summary>
		/// Workplace
		/// </summary>
		public Workplace Workplace { get; set; }

		/// <summary>
		/// Anamnesis
		/// </summary>
		public Anamnesis Anamnesis { get; set; }

		/// <summary>
		/// Counseling
		/// </summary>
		public Counseling Counseling { get; set; }

		/// <summary>
		/// Evaluation
		/// </summary>
		public Evaluation Evaluation { get; set; }

		/// <summary>
		/// Test Information
		/// </summary>
		public TestInformation TestInformation { get; set; }

		/// <summary>
		/// Supporting Audiometry
		/// </summary>
		public AudiometryMeasurements SupportingAudiometryMeasurements { get; set; }

		/// <summary>
		/// Notes
		/// </summary>
		public string Notes { get; set; }

		/// <summary>
		/// Examiner
		/// </summary>
		public Examiner Examiner { get; set; }
	}
}
