/*
 * Turns reflex measurements into Noah ReflexTest records. The constructor reads canal volume and
 * pressure once from an optional tympanogram, and every record built afterwards shares those
 * values. GetAcousticReflexList maps each reflex through CreateAcousticReflex and drops entries
 * that come back null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.NoahSerialization.Converter.Impedance
{
    internal class AcousticReflexConverter: ImpedanceConverter
    {
        private readonly IEnumerable<Reflex> m_reflexList;
        private readonly Compliance_Type m_canalVolume;
        private readonly int? m_pressure;

        /// <summary>
        /// With no tympanogram, both canal volume and pressure stay null.
        /// </summary>
        internal AcousticReflexConverter(IEnumerable<Reflex> reflexList, TympanogramTest_Type tympanogramTest = null)
        {
            m_reflexList = reflexList;
            m_canalVolume = tympanogramTest?.CanalVolume;
            m_pressure = tympanogramTest?.Pressure;
        }

        private ReflexTest_Type CreateAcousticReflex(Reflex reflex)
        {
            var acousticReflex = new ReflexTest_Type();

            // A null reflex is logged and skipped rather than turned into an empty record.
            if (reflex == null)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), $"Parameters are not valid");
                return null;
            }

            var staticProbeId = 226;
            acousticReflex.ImpedanceMeasurementCondition = new ImpedanceMeasurementCondition_Type();

            // Frequency and ProbeFrequency are set only for pure tones, using the fixed value
            // above for the probe. Noise stimuli set only the signal type, and stimulus types not
            // listed leave SignalType at its default.
            switch (reflex.StimulusType)
            {
                case StimulusType.PureTone:
                    acousticReflex.ImpedanceMeasurementCondition.SignalType = SignalType_Type.PureTone;
                    acousticReflex.ImpedanceMeasurementCondition.Frequency = reflex.Frequency;
                    acousticReflex.ImpedanceMeasurementCondition.ProbeFrequency = staticProbeId;
                    break;
                case StimulusType.HP:
                    acousticReflex.ImpedanceMeasurementCondition.SignalType = SignalType_Type.HighPassNoise;
                    break;
                case StimulusType.LP:
                    acousticReflex.ImpedanceMeasurementCondition.SignalType = SignalType_Type.LowPassNoise;
                    break;
                case StimulusType.BB:
                case StimulusType.WB:
                    acousticReflex.ImpedanceMeasurementCondition.SignalType = SignalType_Type.BroadBandNoise;
                    break;
            }

            acousticReflex.ImpedanceMeasurementCondition.TestType = ReflexTestType_Type.Reflex;

            // The level is written only when it is valid. It is rounded to the nearest integer
            // with Math.Round's default to-even rule, so 70.5 becomes 70.
            if (reflex.Level.IsValid())
                acousticReflex.ImpedanceMeasurementCondition.SignalLevel = (int) Math.Round(reflex.Level);

            acousticReflex.ImpedanceMeasurementCondition.SignalOutput = SignalOutput_Type.Ipsilateral;

            if (ReflexMode.CONTRA == reflex.Mode)
                acousticReflex.ImpedanceMeasurementCondition.SignalOutput = SignalOutput_Type.Contralateral;

            if (m_pressure != null && m_pressure.IsValid())
                acousticReflex.ImpedanceMeasurementCondition.Pressure = (int)m_pressure;

            // Without a tympanogram canal volume, the base class's GetCanalVolume(0) supplies the
            // value.
            acousticReflex.ImpedanceMeasurementCondition.CanalVolume = m_canalVolume ?? GetCanalVolume(0);

            // Found gives 1, and any other status gives 0.
            acousticReflex.ResultOfReflexTest = MeasurementStatus.Found == reflex.Status ? 1 : 0;

            acousticReflex.ReflexCurve = GetReflexCurve(reflex.XAxisData, reflex.YAxisData);
            return acousticReflex;
        }

        internal IEnumerable<ReflexTest_Type> GetAcousticReflexList()
        {
            // The query runs lazily, so each enumeration converts the reflexes again. A null
            // reflex list gives null rather than an empty sequence.
            return m_reflexList?.Select(reflex => CreateAcousticReflex(reflex)).Where(r => r != null);
        }
    }
}
