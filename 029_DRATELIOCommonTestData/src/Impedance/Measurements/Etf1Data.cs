using System;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.DataClasses;
using DRATELIO.Common.TestData.Extensions;

namespace DRATELIO.Common.TestData.Impedance.Measurements
{
	/// <summary>
	/// Class-Structure of Impedance ETF Type 1 data class
	/// </summary>
	public class Etf1Data
	{
		/// <summary>
		/// Gibt den negativen Tauchkolben-Druck an den Wert an, der während der Messung gemacht wird.
		/// <para/>
		/// Gemessen in daPA.
		/// </summary>
		public double Pressure { get; set; } = double.MaxValue;

		/// <summary>
		/// Gibt die Anzahl der Werte in XAxisData und YAxisData.
		/// </summary>
		public int NumberOfPoints { get; set; }

		/// <summary>
		/// Eine Gruppe von Gegenständen die Tauchrohr Unterdruck.
		/// Der Index von jedem Wert entspricht Index des Gegenstandes in XAxisData, der in YAxisData entspricht.
		/// </summary>
		public double[] XAxisData { get; set; }

		/// <summary>
		/// Der Wert für den Tauchrohr Unterdruck bei der nächsten Abtastung.
		/// <para/>
		/// Der Wert ist in ml.
		/// </summary>
		public double[] YAxisData { get; set; }
	}
}
