using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;

namespace DRATELIO.Common.TestData.Impedance.Measurements
{
	/// <summary>
	/// Class-Structure of ETF 2 Serie
	/// </summary>
	public class ETF2
	{
		/// <summary>
		/// Gibt einen Wert zurück, ob der Messung abgeschlossen ist.
		/// Der letzte Wert darf nicht von dem ersten zu weit entfernen.
		/// </summary>
		public OpenCloseListValues[] CloseList { get; set; }

		/// <summary>
		/// Returns the idividual earside of the messured Etf.
		/// Possbile Values are: Left, Right, Both, Undefined
		/// </summary>
		public EarSide EarSide { get; set; }

		public string DratelioDBIDMessen { get; set; }

		/// <summary>
		/// Gibt einen Wert zurück, ob ein Ohr bereit zum nächsten Messung ist.
		/// </summary>
		public OpenCloseListValues[] OpenList { get; set; }

		/// <summary>
		/// Gibt an, ob die Ohrenseiten vertauscht sind
		/// </summary>
		public bool? ShowEarSidesInterchanged { get; set; }

		public double StartPressure { get; set; }

		/// <summary>
		/// Die Dauer der Messung.
		/// Standard 30 Sekunden.
		/// </summary>
		public double TestDuration { get; set; } = 30;

		/// <summary>
		/// Liefert die X-Achsenwerte, welche die Mitte der Zeitintervalle angeben, für den gegebenen Tauchkolben-Unterdruck.
		/// Aus index i der X-Achsenwerten korrespondiert index i in den Y-Achsenwerte.
		/// </summary>
		public double[] XAxisData { get; set; }

		/// <summary>
		/// Liefert die Y-Achsenwerte, welche die Ahmplitudenänderung der Volumendaten darstellen.
		/// <para/>
		/// Die Durchschnittswerte sind in Prozent vom Maximum (100) bezogenen Wert.
		/// </summary>
		public double[] YAxisData { get; set; }
	}
}
