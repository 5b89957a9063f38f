/*
 * Stores one ETF2 measurement: ear, start pressure, a recorded X/Y curve, and the open and close
 * value lists.
 */
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Impedance.Measurements
{
    public class ETF2
    {
        public AdvancedData.OpenCloseListValues[] CloseList { get; set; }

        public EarSide EarSide { get; set; }

        public string DratelioDBIDMessen { get; set; }

        /// <summary>
        /// Starts at 30 unless a value is assigned.
        /// </summary>
        public double TestDuration { get; set; } = 30;

        public AdvancedData.OpenCloseListValues[] OpenList { get; set; }
        public bool? ShowEarSidesInterchanged { get; set; }

        public double StartPressure { get; set; }

        public double[] XAxisData { get; set; }

        public double[] YAxisData { get; set; }
    }
}
