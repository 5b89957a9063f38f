/*
 * Stores one ETF1 measurement: ear, channel volume, probe frequency, pump speed, normative box and
 * up to three recorded curves.
 */
using System;

namespace DRATELIO.Data.TestDataLib.Impedance.Measurements
{
    public class ETF1
    {
        public double ChannelVolume { get; set; }

        public Enums.EarSide EarSide { get; set; }

        public double Frequency { get; set; }

        public string DratelioDBIDMessen { get; set; }

        public AdvancedData.NormativeBox NormativeBox { get; set; }

        /// <summary>
        /// Starts at 600 unless a value is assigned.
        /// </summary>
        public int PumpSpeed { get; set; } = 600;

        public bool? ShowEarSidesInterchanged { get; set; }

        [Obsolete]
        public bool TouchTymp { get; set; }

        public bool ValsalvaFirst { get; set; }

        /// <summary>
        /// Starts as three empty slots that stay null until they are filled.
        /// </summary>
        public Etf1Data[] Curves { get; set; } = new Etf1Data[3];
    }
}
