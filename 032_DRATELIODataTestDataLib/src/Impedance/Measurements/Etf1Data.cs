/*
 * Holds one recorded ETF1 curve as parallel X and Y arrays, with a point count and a pressure.
 */
using System;

namespace DRATELIO.Data.TestDataLib.Impedance.Measurements
{
    public class Etf1Data
    {

        public double[] XAxisData { get; set; }
        public double[] YAxisData { get; set; }
        /// <summary>
        /// Starts at Double.MaxValue, not zero, until a value is assigned.
        /// </summary>
        public double Pressure { get; set; } = Double.MaxValue;
        public int NumberOfPoints { get; set; }
    }
}
