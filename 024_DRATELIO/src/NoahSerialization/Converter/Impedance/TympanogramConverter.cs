/*
 * Converts tympanogram records into Noah tympanogram tests. Each test gets a canal volume, the
 * gradient, peak compliance and pressure when they are valid, a compliance curve of at most 250
 * points, and measurement conditions. The compliance unit of both the peak and the curve comes
 * from the probe frequency through ToUnit. Null records are logged and dropped, and a null list
 * yields null.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.NoahSerialization.Converter.Impedance
{
    internal class TympanogramConverter : ImpedanceConverter
    {
        private readonly IEnumerable<Tympanogram> m_tympanogramList;

        public TympanogramConverter(IEnumerable<Tympanogram> tympanogramList)
        {
            m_tympanogramList = tympanogramList;
        }

        private TympanogramTest_Type CreateTympanogramNoahTest(Tympanogram tympanogram)
        {
            if (tympanogram == null)
            {
                MessageLogger.Error(GetType(), "ConvertTympanograms() -> Parameters are not valid");
                return null;
            }

            var currentTympanogram = new TympanogramTest_Type
            {
                CanalVolume = GetCanalVolume(tympanogram.ChannelVolume)
            };

            // The gradient is cast, not rounded, so any fraction is dropped, e.g. -12.8 becomes
            // -12.
            if (tympanogram.Gradient.IsValid())
            {
                currentTympanogram.Gradient = new Gradient_Type
                {
                    GradientUnit = Unit_Type.DekaPascal,
                    GradientValue = new ComplianceValue_Type
                    {
                        ArgumentCompliance1 = (int) tympanogram.Gradient,
                        ArgumentCompliance2 = 0
                    }
                };
            }

            // The unit is set even when the compliance value is invalid, which leaves an entry
            // with no value.
            currentTympanogram.MaximumCompliance = new Compliance_Type
            {
                ComplianceUnit = new ComplianceUnit_Type
                {
                    ArgumentUnit1 = tympanogram.Frequency.ToUnit(),
                    ArgumentUnit2 = tympanogram.Frequency.ToUnit()
                }
            };

            if (tympanogram.Compliance.IsValid())
            {
                // Scaled to hundredths and rounded, e.g. 0.756 becomes 76.
                currentTympanogram.MaximumCompliance.ComplianceValue = new ComplianceValue_Type
                {
                    ArgumentCompliance1 = (int) System.Math.Round(100 * tympanogram.Compliance),
                    ArgumentCompliance2 = 0
                };
            }

            if (tympanogram.Pressure.IsValid())
            {
                // Truncated like the gradient, unlike the rounded compliance.
                currentTympanogram.Pressure = (int) tympanogram.Pressure;
            }

            currentTympanogram.ComplianceCurve = GetComplianceCurve(tympanogram.XAxisData, tympanogram.YAxisData, tympanogram.Frequency.ToUnit());
            // A missing ShowUncompensated counts as false, so the record mode defaults to
            // compensated.
            var showUncompensated = tympanogram.ShowUncompensated ?? false;
            // The probe frequency is cast to int, which drops any fraction.
            currentTympanogram.MeasurementCondition = new TympanogramMeasurementConditions_Type
            {
                ProbeFrequency = (int) tympanogram.Frequency,
                SweepSpeed = tympanogram.PumpSpeed,
                RecordMode = showUncompensated ? RecordingMode_Type.Uncompensated : RecordingMode_Type.Compensated
            };

            return currentTympanogram;
        }

        /// <summary>
        /// Each enumeration reruns the conversion and logs null entries again.
        /// </summary>
        internal IEnumerable<TympanogramTest_Type> GetTympanogramTestList() => m_tympanogramList?.Select(CreateTympanogramNoahTest).Where(r => r != null);
    }
}
