// Stand-in for the data model of the Mars platform SDK (Dratelio.Platform.Mars), the library that
// reaches the MA 28 audiometer over USB: device information, settings, stored patients and their
// sessions of tone thresholds.
using System;
using System.Collections.Generic;
using Dratelio.Platform.Mars.Enum;
using Dratelio.Platform.Mars.Interfaces;

namespace Dratelio.Platform.Mars
{
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException(int productId)
            : base($"No device with product id 0x{productId:X4} is connected.")
        {
        }
    }
}

namespace Dratelio.Platform.Mars.Enum
{
    public enum DownloadMode
    {
        MonitorPatient,
        PatientsOnly,
        PatientsWithSessions
    }

    public enum SymbolSet
    {
        Standard,
        Japan,
        UK,
        Australia,
        HongKong
    }

    public enum DisplayMode
    {
        Graph,
        Table
    }

    public enum Ear
    {
        Right,
        Left
    }

    public enum Conduction
    {
        Air,
        Bone
    }
}

namespace Dratelio.Platform.Mars.Interfaces
{
    public interface ISettings
    {
        SymbolSet SymbolSet { get; }
        DisplayMode DisplayMode { get; }
        bool IsEarSideInterchanged { get; }
    }

    public interface ISession
    {
        DateTime Date { get; }
        string FirmwareVersion { get; }
        DateTime? LastCalibrationDate { get; }
        IReadOnlyList<Class.ThresholdPoint> Thresholds { get; }
    }
}

namespace Dratelio.Platform.Mars.Class
{
    public class DeviceInformations
    {
        public string FirmwareVersion { get; set; }
        public int SerialNumber { get; set; }
        public DateTime? LastCalibrationDate { get; set; }
        public bool IsPatientManagerActive { get; set; }
        /// <summary>Null on firmware that does not report the licence.</summary>
        public bool? IsPcConnectionLicensed { get; set; }
    }

    public class Ma28Settings : ISettings
    {
        public SymbolSet SymbolSet { get; set; }
        public DisplayMode DisplayMode { get; set; }
        public bool IsEarSideInterchanged { get; set; }
    }

    public class ThresholdPoint
    {
        public Ear Ear { get; set; }
        public Conduction Conduction { get; set; }
        public int Frequency { get; set; }
        public int Level { get; set; }
        public bool IsResponse { get; set; }
        public int? MaskingLevel { get; set; }
    }

    public class Session : ISession
    {
        public DateTime Date { get; set; }
        public string FirmwareVersion { get; set; }
        public DateTime? LastCalibrationDate { get; set; }
        public List<ThresholdPoint> Thresholds { get; set; } = new List<ThresholdPoint>();

        IReadOnlyList<ThresholdPoint> ISession.Thresholds => Thresholds;
    }

    public class Patient
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime BirthDate { get; set; }
        public Guid UniqueId { get; set; }
        /// <summary>The monitor patient holds the measurements taken with no patient selected.</summary>
        public bool IsMonitor { get; set; }
        public List<ISession> Sessions { get; set; } = new List<ISession>();
    }
}
