// Stand-in for the data model of the EroScan (ER36) library (DRATELIO.Devices.ER36): what the
// instrument holds and hands over: its identity, save mode and graph type, the patient list and the
// OAE test results with their per-frequency values.
using System;
using System.Collections.Generic;
using DRATELIO.Devices.ER36.Enums;

namespace DRATELIO.Devices.ER36.Data
{
    public class ER36Data
    {
        public string SerialNumber { get; set; }
        public string ProbeSerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public DateTime? LastCalibrationDate { get; set; }
        public SaveMode SaveMode { get; set; }
        public InstrumentGraphType InstrumentGraphType { get; set; }
        public List<Patient> PatientList { get; set; } = new List<Patient>();
        public List<TestResult> TestResults { get; set; } = new List<TestResult>();

        public static ER36Data CreateEmpty() => new ER36Data { SaveMode = SaveMode.None, InstrumentGraphType = InstrumentGraphType.None };
    }

    public class Patient
    {
        /// <summary>-1 marks the results taken with no patient selected.</summary>
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public Guid Guid { get; set; }
    }

    public class TestResult
    {
        public int PatientId { get; set; }
        public DateTime TestDate { get; set; }
        public EarSide EarSide { get; set; }
        public TestSettings Settings { get; set; } = new TestSettings();
        public int RecordVersion { get; set; }
        public TestOutcome TestOutcome { get; set; }
        public TestType TestType { get; set; }
        public int? TePeak { get; set; }
        public int? TeTestTime { get; set; }
        public List<SingleFrequency> Frequencies { get; set; } = new List<SingleFrequency>();
    }

    public class TestSettings
    {
        public string ProtocolName { get; set; }
        public int? PassSignalToNoiseRatio { get; set; }
        public int PassFrequency { get; set; }
        public bool? AutoStop { get; set; }
        public int? MinPassSetting { get; set; }
        public int NumberFrequencies { get; set; }
        public bool? ReverseFrequency { get; set; }
        public int Blocks { get; set; }
        public int? TargetSoundPressureLevel1 { get; set; }
        public int? TargetSoundPressureLevel2 { get; set; }
    }

    public class SingleFrequency
    {
        public double Frequency { get; set; }
        public double DistortionProduct { get; set; }
        public double NoiseFloor { get; set; }
        public int NumberOfBlockAcceptedPercent { get; set; }
        public double SignalToNoiseRatio { get; set; }
        public int? SoundPressureLevel1 { get; set; }
        public int? SoundPressureLevel2 { get; set; }
        public Status Summary { get; set; }
    }
}

namespace DRATELIO.Devices.ER36.Enums
{
    public enum ConnectionType
    {
        USB,
        Bluetooth
    }

    public enum SaveMode
    {
        None,
        LastEars,
        AllTests
    }

    public enum DownloadMode
    {
        DeviceInfoOrPatient,
        PatientsOnly,
        PatientsAndMeasurements
    }

    public enum InstrumentGraphType
    {
        None,
        SNR,
        Value
    }

    public enum EarSide
    {
        Left,
        Right
    }

    public enum TestType
    {
        DP,
        TE,
        DPHighFrequency,
        DP8Frequencies,
        DP12Frequencies
    }

    public enum TestOutcome
    {
        None,
        Pass,
        Refer,
        Noisy,
        SealError,
        CannotObtainP
    }

    public enum Status
    {
        None,
        Pass,
        Fail,
        FrequencyNotUsed,
        Error
    }

    public enum ErrorCode
    {
        PortNotAvailable,
        Timeout,
        TransferFailed
    }
}
