using System;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Strudure of Examiner
	/// </summary>
	public class Examiner
	{
		/// <summary>
		/// ExaminationDate
		/// </summary>
		public DateTime? ExaminationDate { get; set; }

		/// <summary>
		/// Authority
		/// </summary>
		public string Authority { get; set; }

		/// <summary>
		/// Name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// SignatureImage
		/// </summary>
		public byte[] SignatureImage { get; set; }
	}
}
