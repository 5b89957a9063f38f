/*
 * Converts ETF1 records into Noah intact-eardrum Eustachian tube tests. Each record gives one
 * compliance curve and one pressure per stored curve, plus a canal volume and fixed conditions of
 * a 226 Hz probe in compensated mode. The curve and volume helpers come from ImpedanceConverter.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.NoahSerialization.Converter.Impedance
{
    internal class EustachianTubeFunctionIntactConverter : ImpedanceConverter
    {
        private readonly IEnumerable<ETF1> m_etf1List;

        internal EustachianTubeFunctionIntactConverter(IEnumerable<ETF1> etf1List)
        {
            m_etf1List = etf1List;
        }

        private EustachianTubeFunctionIntactEarDrumTest CreateEustachianTubeFunctionIntactEarDrumTest(ETF1 etf1)
        {
            if (etf1 == null)
            {
                MessageLogger.Error(GetType(), "Parameters are not valid");
                return null;
            }

            // Both arrays are sized to the curve count; a pressure that fails IsValid leaves its
            // slot at the int default of 0.
            var etfIntactEarDrumTest = new EustachianTubeFunctionIntactEarDrumTest
            {
                ComplianceCurve = new ComplianceCurve_Type[etf1.Curves.Length],
                Pressure = new int[etf1.Curves.Length]
            };

            for (var i = 0; i < etf1.Curves.Length; i++)
            {
                etfIntactEarDrumTest.ComplianceCurve[i] = GetComplianceCurve(etf1.Curves[i].XAxisData, etf1.Curves[i].YAxisData, Unit_Type.MilliLiter);
                // Math.Round uses banker's rounding, so 12.5 becomes 12 and 13.5 becomes 14; when
                // valid, that rounded value also replaces the source curve's pressure.
                var pressure1 = (int) System.Math.Round(etf1.Curves[i].Pressure);
                if (pressure1.IsValid())
                {
                    etfIntactEarDrumTest.Pressure[i] = pressure1;
                    etf1.Curves[i].Pressure = pressure1; // write pressure back to atlas
                }
            }

            etfIntactEarDrumTest.CanalVolume = GetCanalVolume(etf1.ChannelVolume);

            etfIntactEarDrumTest.MeasurementCondition = new TympanogramMeasurementConditions_Type
            {
                ProbeFrequency = 226,
                RecordMode = RecordingMode_Type.Compensated,
                SweepSpeed = etf1.PumpSpeed
            };

            return etfIntactEarDrumTest;
        }

        /// <summary>
        /// Lazy: each enumeration converts again and logs again for null entries, which are
        /// dropped; a null list yields null, not an empty sequence.
        /// </summary>
        internal IEnumerable<EustachianTubeFunctionIntactEarDrumTest> GetEustachianTubeFunctionIntactEarDrumTestList() => m_etf1List?.Select(CreateEustachianTubeFunctionIntactEarDrumTest).Where(r => r != null);
    }
}
