// Stand-in for the data model of the easyTymp connector (DRATELIO.Hardware.easyTympConnector): the
// patients stored on the device with their combined sessions; each session carries its setup as XML
// and its tests with the parsed measurements (tympanogram, reflex, reflex decay, perforated ETF).
using System;
using System.Collections.Generic;
using System.Xml;
using DRATELIO.Hardware.easyTympConnector.Interfaces;

namespace DRATELIO.Hardware.easyTympConnector.Data
{
    public enum EarSide
    {
        Both,
        Left,
        Right
    }
}

namespace DRATELIO.Hardware.easyTympConnector.Interfaces
{
    public interface IEasyTympMeasurement
    {
    }
}

namespace DRATELIO.Hardware.easyTympConnector.RootObjects
{
    public class Patient
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime BirthDate { get; set; }
        public Guid UniqueId { get; set; }
        public List<CombinedSession> CombinedSessions { get; set; } = new List<CombinedSession>();
    }

    public class CombinedSession
    {
        public DateTime CreateDate { get; set; }
        public List<Session> Sessions { get; set; } = new List<Session>();
    }

    public class Session
    {
        public Data.EarSide Side { get; set; }
        /// <summary>The session's setup document (namespace uuid:ee2fbfd9-47a5-4dc8-a9eb-42d9995802ab), one Test node per test.</summary>
        public XmlElement Setup { get; set; }
        public List<Test> Tests { get; set; } = new List<Test>();
    }

    public class Test
    {
        public List<IEasyTympMeasurement> Measurements { get; set; } = new List<IEasyTympMeasurement>();
    }
}

namespace DRATELIO.Hardware.easyTympConnector.Measurements
{
    public class Tympanogram : IEasyTympMeasurement
    {
        public enum TympType
        {
            Normal,
            EtfNonPerforated
        }

        public TympType TympanometryType { get; set; }
        public int ProbeFrequency { get; set; }
        public double EarVolume { get; set; }
        public double PeakPressure { get; set; }
        /// <summary>double.MaxValue when the curve has no peak.</summary>
        public double PeakCompliance { get; set; }
        public double PressureGradient { get; set; }
        public bool PassFail { get; set; }
        public List<double> PressureList { get; set; } = new List<double>();
        public List<double> ImpedanceList { get; set; } = new List<double>();
    }

    public class SubReflex
    {
        public int Level { get; set; }
        public bool ReflexDetected { get; set; }
        public double Decay { get; set; }
        public List<double> ImpedanceList { get; set; } = new List<double>();
        public List<int> TimeList { get; set; } = new List<int>();
    }

    public class Reflex : IEasyTympMeasurement
    {
        public enum OutputTypes
        {
            Ipsi,
            Contra
        }

        public int StimulusFrequency { get; set; }
        public OutputTypes OutputType { get; set; }
        public double Sensitivity { get; set; }
        public int OnTimeInMilliseconds { get; set; }
        public int OffTimeInMilliseconds { get; set; }
        public List<SubReflex> SubReflexList { get; set; } = new List<SubReflex>();
    }

    public class ReflexDecay : IEasyTympMeasurement
    {
        public enum OutputTypes
        {
            Ipsi,
            Contra
        }

        public int StimulusFrequency { get; set; }
        public OutputTypes OutputType { get; set; }
        public double TestPressure { get; set; }
        public List<SubReflex> SubReflexList { get; set; } = new List<SubReflex>();
    }

    public class PressurePoint
    {
        public int Time { get; set; }
        public double Pressure { get; set; }
    }

    public class EtfPerforated : IEasyTympMeasurement
    {
        public double StartPressure { get; set; }
        public List<PressurePoint> MeasurementDataList { get; set; } = new List<PressurePoint>();
        public List<PressurePoint> EustaticTubeClosed { get; set; } = new List<PressurePoint>();
        public List<PressurePoint> EustaticTubeOpenList { get; set; } = new List<PressurePoint>();
    }
}
