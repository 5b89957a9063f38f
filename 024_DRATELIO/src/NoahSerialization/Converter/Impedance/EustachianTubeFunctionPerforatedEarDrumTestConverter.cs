/*
 * Converts ETF2 records into Noah perforated-eardrum tests: a pressure-over-time curve capped at
 * 200 points, lists of open and close pressures, and the rounded test duration as time base. A
 * null record, or a null list, is logged and returns null, which the enumerating method filters
 * out.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.NoahSerialization.Converter.Impedance
{
    internal class EustachianTubeFunctionPerforatedEarDrumTestConverter : ImpedanceConverter
    {
        private readonly IEnumerable<ETF2> m_etf2List;

        public EustachianTubeFunctionPerforatedEarDrumTestConverter(IEnumerable<ETF2> etf2List)
        {
            m_etf2List = etf2List;
        }

        internal EustachianTubeFunctionPerforatedEarDrumTest CreateEustachianTubeFunctionPerforatedEarDrumTest(ETF2 etf2)
        {
            var etfObject = new EustachianTubeFunctionPerforatedEarDrumTest();

            if (m_etf2List == null || etf2 == null)
            {
                MessageLogger.Error(GetType(), "Parameters are not valid");
                return null;
            }

            // Points are paired by index up to the shorter axis; with no points, PressurePoint is
            // left unset.
            var numberOfCurvePoints = System.Math.Min(etf2.XAxisData.Length, etf2.YAxisData.Length);
            if (0 < numberOfCurvePoints)
            {
                var listOfCurvePoints = new List<PressurePoint_Type>();
                for (var curvIdx = 0; curvIdx < numberOfCurvePoints; curvIdx++)
                {
                    // Pressure comes from the Y axis and time from the X axis scaled by 1000, e.g.
                    // X 0.2504 gives Time 250.
                    var pressurePoint = new PressurePoint_Type
                    {
                        Pressure = (int) System.Math.Round(etf2.YAxisData[curvIdx]),
                        Time = (int) System.Math.Round(1000 * etf2.XAxisData[curvIdx])
                    };

                    listOfCurvePoints.Add(pressurePoint);
                }

                // Thins the list in place to 200 points when it is longer.
                listOfCurvePoints = LimitNumberOfCurvePoints(listOfCurvePoints, 200);

                etfObject.PressurePoint = listOfCurvePoints.ToArray();
            }

            etfObject.OpenPoint = GetOpenClosePoints(etf2.OpenList).ToArray();
            etfObject.ClosePoint = GetOpenClosePoints(etf2.CloseList).ToArray();

            etfObject.TimeBase = (int) System.Math.Round(etf2.TestDuration);
            etfObject.TimeBaseSpecified = true;

            return etfObject;
        }

        /// <summary>
        /// A null list yields nothing; rounded pressures of 32700 or more are left out, e.g.
        /// 32699.6 rounds to 32700 and is dropped.
        /// </summary>
        private static IEnumerable<int> GetOpenClosePoints(IList<OpenCloseListValues> openClosePoints)
        {
            if (openClosePoints == null) yield break;

            for (var idx = 0; idx < openClosePoints.Count; idx++)
            {
                int pressure = (int) System.Math.Round(openClosePoints[idx].Pressure);
                if ((pressure < 32700))
                {
                    yield return pressure;
                }
            }
        }

        /// <summary>
        /// A null list yields null; null results are filtered out, and the conversion reruns on
        /// each enumeration.
        /// </summary>
        internal IEnumerable<EustachianTubeFunctionPerforatedEarDrumTest> GetEustachianTubeFunctionPerforatedEarDrumTest() => m_etf2List?.Select(CreateEustachianTubeFunctionPerforatedEarDrumTest).Where(r => r != null);
    }
}
