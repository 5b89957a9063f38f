/*
 * Converts reflex decay records into Noah reflex tests of decay type, with a pure-tone stimulus, a
 * 226 Hz probe, the record's frequency and signal output, and a reflex curve built by
 * GetReflexCurve. Null records are logged and dropped, and a null list yields null.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.NoahSerialization.Converter.Impedance
{
    internal class ReflexDecayConverter : ImpedanceConverter
    {
        private readonly IEnumerable<ReflexDecay> m_reflexDecayList;

        internal ReflexDecayConverter(IEnumerable<ReflexDecay> reflexDecayList)
        {
            m_reflexDecayList = reflexDecayList;
        }

        private ReflexTest_Type CreateReflexTest(ReflexDecay inReflexDecayAtlas)
        {
            if (inReflexDecayAtlas == null)
            {
                MessageLogger.Error(GetType(), "Parameters are not valid");
                return null;
            }

            var reflexDecay = new ReflexTest_Type()
            {
                ImpedanceMeasurementCondition = new ImpedanceMeasurementCondition_Type
                {
                    TestType = ReflexTestType_Type.Decay,
                    SignalType = SignalType_Type.PureTone,
                    Frequency = inReflexDecayAtlas.Frequency,
                    ProbeFrequency = 226,
                    SignalOutput = inReflexDecayAtlas.Mode.ToSignalOutput(),
                }
            };

            // When present and valid, the Decay value is rounded into the condition's Pressure
            // field.
            if (inReflexDecayAtlas.Decay.HasValue && inReflexDecayAtlas.Decay.Value.IsValid())
            {
                reflexDecay.ImpedanceMeasurementCondition.Pressure = (int) System.Math.Round(inReflexDecayAtlas.Decay.Value);
            }

            if (inReflexDecayAtlas.Level.IsValid())
            {
                // The cast drops any fraction instead of rounding, e.g. 85.7 becomes 85.
                reflexDecay.ImpedanceMeasurementCondition.SignalLevel = (int) inReflexDecayAtlas.Level;
            }

            // GetCanalVolume still supplies the millilitre unit for the condition.
            reflexDecay.ImpedanceMeasurementCondition.CanalVolume = GetCanalVolume(0); // no such data in Diadem
            // Null axis data gives an empty curve rather than null; longer curves are thinned to
            // 128 points.
            reflexDecay.ReflexCurve = GetReflexCurve(inReflexDecayAtlas.XAxisData, inReflexDecayAtlas.YAxisData);

            return reflexDecay;
        }

        internal IEnumerable<ReflexTest_Type> GetReflexTestList() => m_reflexDecayList?.Select(CreateReflexTest).Where(r => r != null);
    }
}
