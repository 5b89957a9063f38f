using DRATELIO.Common.TestData.Localizer;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.Laerm
{
	/// <summary>
	/// Class-Structure of Address or City
	/// </summary>
	public class Address
	{
		/// <summary>
		/// Street
		/// </summary>
		public string Street { get; set; }

		/// <summary>
		/// ZipCode
		/// <para/>
		/// Das deutsche Postleitzahl Format (5-Ziffer) ggf. mit Übergangsstrich.
		/// <para/>
		/// Realisiert die Abwärtskompatibilität (Rückwärtskompatibilität)
		/// </summary>
		public string ZipCode { get; set; }

		/// <summary>
		/// Postleitzahl
		/// <para/>
		/// Ein Kompatiblitätswert für die Abwärtskompatibilität (Rückwärtskompatibilität)
		/// </summary>
		[XmlIgnore]
		public string Postleitzahl
		{
			get { return !(ZipCode?.Length > 5) ? ZipCode : string.Empty; }
			set { ZipCode = value; }
		}

		/// <summary>
		/// City
		/// </summary>
		public string City { get; set; }

		/// <summary>
		/// Ort
		/// <para/>
		/// Ein Kompatiblitätswert für die Abwärtskompatibilität (Rückwärtskompatibilität)
		/// </summary>
		[XmlIgnore]
		public string Ort
		{
			get { return !(ZipCode?.Length > 5) ? City : $"{ZipCode}{FixedText.CommaSpace}{City}"; }
			set { City = value; }
		}
	}
}
