// Stand-in for the PILOT TEST record model (DRATELIO.Hardware.Pilot.Common): one record holds the
// device information with its tone settings and the measurements taken.
using DRATELIO.Hardware.Pilot.Common.Audiometry;
using DRATELIO.Hardware.Pilot.Common.Enums;
using DRATELIO.Hardware.Pilot.Common.Settings;

namespace DRATELIO.Hardware.Pilot.Common
{
    public class Pilot
    {
        public DeviceInfo DeviceInfo { get; set; }
        public Measurements Measurements { get; set; }
    }

    public class DeviceInfo
    {
        public string FirmwareVersion { get; set; }
        public System.DateTime? CalibrationDate { get; set; }
        public DeviceSettings Settings { get; set; }
    }

    public class Measurements
    {
        public Measurement[] Measurement { get; set; }
    }

    public class Measurement
    {
        public MeasurementTypesEnum MeasurementType { get; set; }
        public EarSideEnum Earside { get; set; }
        public PresentationTypeEnum Presentation { get; set; }
        public Thresholds Thresholds { get; set; }
    }
}

namespace DRATELIO.Hardware.Pilot.Common.Audiometry
{
    public class Thresholds
    {
        public ThresholdValue[] Threshold { get; set; }
    }

    public class ThresholdValue
    {
        public int Frequency { get; set; }
        public int? Intensity { get; set; }
        public StatusEnum Status { get; set; }
        public string Transducer { get; set; }
    }
}

namespace DRATELIO.Hardware.Pilot.Common.Settings
{
    public class DeviceSettings
    {
        public ToneSettings Tone { get; set; }
    }

    public class ToneSettings
    {
        public Frequencies Frequencies { get; set; }
        public DisplayModeEnum AudDisplayMode { get; set; }
    }

    public class Frequencies
    {
        public Frequency[] Frequency { get; set; }
    }

    public class Frequency
    {
        public SwitchEnum Text { get; set; }
        public int Value { get; set; }
    }
}

namespace DRATELIO.Hardware.Pilot.Common.Enums
{
    public enum EarSideEnum
    {
        Right,
        Left,
        Both
    }

    public enum MeasurementTypesEnum
    {
        HL,
        MCL,
        UCL,
        PilotSpeech
    }

    public enum DisplayModeEnum
    {
        Table,
        Graph
    }

    public enum PresentationTypeEnum
    {
        Continuous,
        Multi,
        Single
    }

    public enum StatusEnum
    {
        Heard,
        NotHeard
    }

    public enum SwitchEnum
    {
        Off,
        On
    }
}
