using System;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;

namespace DRATELIO.Common.TestData.Impedance.Measurements
{
	/// <summary>
	/// Class-Structure of Impedance ETF type 1
	/// </summary>
	public class ETF1
	{
		/// <summary>
		/// Magnitude data in ohms as a function of eustacian tube pressure.
		/// First curve: Fast data
		/// Second curve: Slow data
		/// Third curve: Maximum data
		/// </summary>
		public Etf1Data[] Curves { get; set; } = new Etf1Data[3];

		/// <summary>
		/// The constant probe volume during the measurement in ml.
		/// </summary>
		public double ChannelVolume { get; set; }

		/// <summary>
		/// Returns the idividual earside of the messured Etf.
		/// Possbile Values are: Left, Right, Both, Undefined
		/// </summary>
		public EarSide EarSide { get; set; }

		/// <summary>
		/// Returns the frequency of the measured ETF1.
		/// </summary>
		public double Frequency { get; set; }

		public string DratelioDBIDMessen { get; set; }

		/// <summary>
		/// Normative Daten der Messung.
		/// </summary>
		public NormativeBox NormativeBox { get; set; }

		/// <summary>
		/// Wert für die Pumpenspeed in Pascal. Default: 600
		/// <para/>
		/// Achtung: Handcoding! Nicht überschreiben!
		/// </summary>
		public int PumpSpeed { get; set; } = 600;

		/// <summary>
		/// Gibt an, ob die Ohrenseiten vertauscht sind
		/// </summary>
		public bool? ShowEarSidesInterchanged { get; set; }

		/// <summary>
		/// Gibt an ob zuerst der Valsalva-Test auszuführen ist.
		/// </summary>
		[Obsolete]
		public bool TouchTymp { get; set; }

		/// <summary>
		/// Gibt an ob der Valsalva-Test als erstes ausgeführt wird 
		/// </summary>
		public bool ValsalvaFirst { get; set; }
	}
}
