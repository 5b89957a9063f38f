// Stand-in for the data model of the touchTymp library (Dratelio.Rome): the device information, the
// settings and the sessions of the device's database with their impedance and audiometry tests.
// Volumes of the normative box are in microlitres, all other volumes in millilitres.
using System;
using System.Collections.Generic;
using Dratelio.Common.Communication;
using Dratelio.Rome.Audiometry;
using Dratelio.Rome.Impedance;
using ZALNERO.Common.GeneralHardware.Impedance;

namespace Dratelio.Rome
{
    public enum EarSide
    {
        Right,
        Left
    }

    public enum FeatureStatus
    {
        Disabled,
        Enabled,
        Upgradable,
        Upgraded
    }

    public enum SymbolSet
    {
        American,
        International,
        UK,
        Australia,
        HongKong
    }

    public enum AudiometryDisplayType
    {
        Table,
        OneGraph,
        TwoGraphs
    }

    public enum BoneLineStyle
    {
        Dashed,
        Solid,
        NoLine
    }

    public enum TympanogramCompensation
    {
        Compensated,
        Uncompensated
    }

    public class DeviceInformationModel
    {
        public string SerialNumber;
        public string ProbeSerialNumber;
        public string FirmwareVersion;
        public DateTime? LastCalibrationDate;
        public AppLibEnum<FeatureStatus> Audiometry;
    }

    public class Settings
    {
        public AppLibEnum<SymbolSet>? SymbolSet;
        public AppLibEnum<AudiometryDisplayType>? AudiometryDisplayType;
        public AppLibEnum<BoneLineStyle>? BoneLineStyle;
        public AppLibEnum<PumpSpeed>? PumpSpeed;
        public AppLibEnum<TympanogramCompensation>? TympanogramCompensation;
    }

    public class DBNormativeBox
    {
        public int MinimumPressure;
        public int MaximumPressure;
        public int MinimumVolumeInMicroLiter;
        public int MaximumVolumeInMicroLiter;
    }

    public class DBSession
    {
        public DateTime StartDate;
        public List<DBTympanometryTest> TympanometryTests;
        public List<DBReflexTest> ReflexTests;
        public List<DBReflexDecayTest> ReflexDecayTests;
        public List<DBETFIntactTest> ETFIntactTests;
        public List<DBETFPerforatedTest> ETFPerforatedTests;
        public List<DBAudiometryTest> AudiometryTests;
    }
}

namespace Dratelio.Rome.Impedance
{
    public enum MeasurementType
    {
        None,
        Tympanometry,
        TympanometryAndReflex,
        ReflexDecay,
        ETFIntact,
        ETFPerforated,
        Audiometry
    }

    public enum SimpleOutputType
    {
        Ipsilateral,
        Contralateral
    }

    public enum PumpSpeed
    {
        Automatic,
        Slow,
        Medium,
        High
    }

    /// <summary>One pressure sweep: compliance (ml) at each pressure (daPa).</summary>
    public class DBTympanogramCurve
    {
        public double PeakPressure;
        public double PeakCompliance;
        public List<double> Pressures = new List<double>();
        public List<double> Compliances = new List<double>();
    }

    public class DBTympanometryTest
    {
        public AppLibEnum<EarSide> EarSide;
        public int ProbeFrequency;
        public MeasurementType MeasurementType;
        public double EarCanalVolume;
        public double Gradient;
        public bool Passed;
        public DBNormativeBox NormativeBox;
        public DBTympanogramCurve Curve = new DBTympanogramCurve();
    }

    public class DBReflexTest
    {
        public AppLibEnum<EarSide> EarSide;
        public int ProbeFrequency;
        public int StimulusFrequency;
        public ReflexStimulusType StimulusType;
        public AppLibEnum<ReflexPulseType>? PulseType;
        public SimpleOutputType OutputType;
        public int Level;
        public double Pressure;
        public bool Detected;
        /// <summary>Compliance change (ml) sampled every SampleInterval milliseconds.</summary>
        public List<double> Amplitudes = new List<double>();
        public int SampleInterval;
    }

    public class DBReflexDecayTest
    {
        public AppLibEnum<EarSide> EarSide;
        public int ProbeFrequency;
        public int StimulusFrequency;
        public SimpleOutputType OutputType;
        public int Level;
        public double Pressure;
        /// <summary>Decay in percent, null when it could not be determined.</summary>
        public double? Decay;
        public bool Passed;
        public List<double> Amplitudes = new List<double>();
        public int SampleInterval;
    }

    public class DBETFIntactTest
    {
        public AppLibEnum<EarSide> EarSide;
        public int ProbeFrequency;
        public double EarCanalVolume;
        public DBNormativeBox NormativeBox;
        /// <summary>The tympanograms at rest, after swallowing with positive and with negative pressure.</summary>
        public List<DBTympanogramCurve> Curves = new List<DBTympanogramCurve>();
    }

    public class DBETFPerforatedTest
    {
        public AppLibEnum<EarSide> EarSide;
        public int ProbeFrequency;
        public double StartPressure;
        /// <summary>Pressure (daPa) sampled every SampleInterval milliseconds.</summary>
        public List<double> Pressures = new List<double>();
        public int SampleInterval;
        /// <summary>Milliseconds after the start at which the tube opened or closed.</summary>
        public List<int> OpenedAt = new List<int>();
        public List<int> ClosedAt = new List<int>();
    }
}

namespace Dratelio.Rome.Audiometry
{
    public enum SimpleOutputTransducer
    {
        AirConductor,
        BoneConductor,
        Placebo
    }

    public enum SimpleSignalType
    {
        Steady,
        Pulse,
        Warble,
        PulseAndWarble
    }

    public enum SimpleMaskingType
    {
        NarrowBandNoise,
        WhiteNoise
    }

    public enum PatientResponse
    {
        Unknown,
        Response,
        NoResponse
    }

    public class DBAudiometryPoint
    {
        public int Frequency;
        public int Level;
        public int? MaskingLevel;
        public AppLibEnum<PatientResponse> Response;
    }

    public class DBAudiometryTest
    {
        public AppLibEnum<EarSide> EarSide;
        public AppLibEnum<SimpleOutputTransducer> Transducer;
        public AppLibEnum<ZALNERO.Common.GeneralHardware.Audiometer.Calibration.TransducerType> TransducerType;
        public AppLibEnum<SimpleSignalType> SignalType;
        public AppLibEnum<SimpleMaskingType>? MaskingType;
        /// <summary>Pure-tone average of this test in dB HL, null when not calculated.</summary>
        public double? PureToneAverage;
        public List<DBAudiometryPoint> Points = new List<DBAudiometryPoint>();
    }
}
