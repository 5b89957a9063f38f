/*
 * Holds conversion helpers shared by the impedance converters: canal volume, compliance curves,
 * reflex curves and a routine that thins long point lists. The compliance values these helpers
 * compute are sent as integers in hundredths (value times 100, rounded), with the second argument
 * set to 0 and units in millilitres or given by the caller. The curve builders pair points by
 * index up to the shorter input and return a curve object rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.NoahSerialization.Converter.Impedance
{
    internal class ImpedanceConverter
    {
        /// <summary>
        /// The unit is always set; the value is added only when IsValid accepts the input, e.g.
        /// 1.234 ml becomes 123.
        /// </summary>
        internal Compliance_Type GetCanalVolume(double canalVolumeAtlas)
        {
            var canalVlumeNoah = new Compliance_Type
            {
                ComplianceUnit = new ComplianceUnit_Type
                {
                    ArgumentUnit1 = Unit_Type.MilliLiter,
                    ArgumentUnit2 = Unit_Type.MilliLiter
                }
            };

            if (canalVolumeAtlas.IsValid())
            {
                canalVlumeNoah.ComplianceValue = new ComplianceValue_Type
                {
                    ArgumentCompliance1 = (int) System.Math.Round(100 * canalVolumeAtlas),
                    ArgumentCompliance2 = 0
                };
            }

            return canalVlumeNoah;
        }

        /// <summary>
        /// Null axes, or no point surviving the checks in CreateCurvePoints, leave the single
        /// placeholder point from CreateEmptyCurve; otherwise the curve holds at most 250 points.
        /// </summary>
        internal ComplianceCurve_Type GetComplianceCurve(double[] inXAxisData, double[] inYAxisData, Unit_Type inUnitCompliance)
        {
            var complianceCurve = CreateEmptyCurve(inUnitCompliance);

            if (inXAxisData == null
                || inYAxisData == null)
            {
                MessageLogger.Error(GetType(), "SetComplianceCurve(...) -> Parameters are not valid");
                return complianceCurve;
            }

            var listOfCompliancePoints = LimitNumberOfCurvePoints(CreateCurvePoints(inXAxisData, inYAxisData).ToList(), 250);

            if (listOfCompliancePoints.Any())
            {
                complianceCurve.CompliancePoint = listOfCompliancePoints.ToArray();
            }

            return complianceCurve;
        }

        /// <summary>
        /// Removes entries in place and returns the same list. It walks backwards from the end,
        /// deleting every stepSize-th entry, and restarts from the end with a new step when the
        /// index would fall below 0. Example: 500 points with limit 200 gives delta 300 and step
        /// max(2, round(1.67)) = 2, removing indices 498, 496, … 0 to reach 250; the restart then
        /// gives delta 50 and step 5. Lists at or under the limit are returned untouched.
        /// </summary>
        internal List<T> LimitNumberOfCurvePoints<T>(List<T> inListOfPoints, int inLimitOfPoints)
        {
            if (inLimitOfPoints < inListOfPoints.Count)
            {
                int listIndex = 0;
                int stepSize = 1;
                while (inListOfPoints.Count > inLimitOfPoints)
                {
                    if (0 > (listIndex - stepSize))
                    {
                        listIndex = inListOfPoints.Count;
                        double delta = (inListOfPoints.Count - inLimitOfPoints);
                        stepSize = (int) System.Math.Max(2.0, System.Math.Round(inListOfPoints.Count/delta));
                    }

                    listIndex -= stepSize;
                    inListOfPoints.RemoveAt(listIndex);
                }
            }

            return inListOfPoints;
        }

        /// <summary>
        /// The placeholder point holds an empty compliance value and no pressure set, so even an
        /// empty curve carries one point.
        /// </summary>
        internal ComplianceCurve_Type CreateEmptyCurve(Unit_Type inUnitCompliance) =>
            new ComplianceCurve_Type
            {
                CompliancePoint = new CompliancePoint_Type[1],
                ComplianceUnit = new ComplianceUnit_Type
                {
                    ArgumentUnit1 = inUnitCompliance,
                    ArgumentUnit2 = inUnitCompliance
                }
            }.Apply(curve => curve.CompliancePoint[0] = new CompliancePoint_Type { Compliance = new ComplianceValue_Type() });

        /// <summary>
        /// Lazy; a point is skipped when its rounded pressure or scaled compliance fails IsValid,
        /// so fewer points than inputs may come out.
        /// </summary>
        internal IEnumerable<CompliancePoint_Type> CreateCurvePoints(double[] inXAxisData, double[] inYAxisData)
        {
            var maxCompliancePoints = System.Math.Min(inXAxisData.Length, inYAxisData.Length);

            for (int indexCurv = 0; indexCurv < maxCompliancePoints; indexCurv++)
            {
                int currentPressure = (int) System.Math.Round(inXAxisData[indexCurv]);
                int complianceValue = (int) System.Math.Round(100 * inYAxisData[indexCurv]);

                if (complianceValue.IsValid() 
                    && currentPressure.IsValid())
                {
                    var point = new CompliancePoint_Type
                    {
                        Pressure = currentPressure,
                        Compliance = new ComplianceValue_Type
                        {
                            ArgumentCompliance1 = complianceValue,
                            ArgumentCompliance2 = 0
                        }
                    };

                    yield return point;
                }
            }
        }

        /// <summary>
        /// Null inputs return a curve with no points and no unit. Times are rounded before dividing
        /// by 1000, e.g. 1234.6 becomes 1.235. Unlike CreateCurvePoints, no IsValid filter is
        /// applied here, and the result is capped at 128 points.
        /// </summary>
        public ReflexCurve_Type GetReflexCurve(IReadOnlyList<double> times, IReadOnlyList<double> compliances)
        {
            var reflexCurve = new ReflexCurve_Type();

            if (times == null || compliances == null)
            {
                return reflexCurve;
            }

            var numberOfCurvePoints = System.Math.Min(times.Count, compliances.Count);

            var listOfCurvePoints = new List<ReflexPoint_Type>();

            for (int i = 0; i < numberOfCurvePoints; i++)
            {
                ReflexPoint_Type point = new ReflexPoint_Type();
                decimal timeNoah = (decimal)System.Math.Round(times[i]);
                point.Time = timeNoah / 1000;
                point.Compliance = new ComplianceValue_Type
                {
                    ArgumentCompliance1 = (int)System.Math.Round(100.0 * compliances[i]),
                    ArgumentCompliance2 = 0
                };

                listOfCurvePoints.Add(point);
            }

            var limitedCurvePoints = LimitNumberOfCurvePoints(listOfCurvePoints, 128);
            reflexCurve.ReflexPoint = limitedCurvePoints.ToArray();
            reflexCurve.ComplianceUnit = new ComplianceUnit_Type
            {
                ArgumentUnit1 = Unit_Type.MilliLiter,
                ArgumentUnit2 = Unit_Type.MilliLiter
            };

            return reflexCurve;
        }
    }
}
