/*
 * Holds five level figures for one calibration point and corrects them in place, moving HLtoSPL
 * one way and MaxHL the other so their sum stays about the same.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
    #region Using

    using System;

    #endregion

    internal class CalibrationData
    {
        #region Fields

        public double HLtoSPL;
        public double MaxHL;
        public double MaxSPL;
        public double MinHL;
        public double MinSPL;

        #endregion

        #region Public Methods

        public void CorrectData(double correction)
        {
            HLtoSPL = HLtoSPL + correction;
            MaxHL = Math.Floor(MaxHL - correction);
        }

        /// <summary>
        /// NaN leaves everything unchanged; otherwise, for example, HLtoSPL 10 and MaxHL 110 with
        /// custom 12 give MaxHL 108, keeping the sum at 120.
        /// </summary>
        public void CorrectCustomHlToSpl(double customHlToSpl)
        {
            if (Double.IsNaN(customHlToSpl))
            {
                return;
            }
            var previousHlToSpl = HLtoSPL;
            HLtoSPL = customHlToSpl;
            MaxHL = MaxHL + (previousHlToSpl - customHlToSpl);
        }

        #endregion
    }
}
