/*
 * Monitors a probe. Start and Stop control a check that IsRunning reports. The check's kind (tone
 * or click), Frequency and Level are set as properties. Results come out in three ways: the
 * current ProbeStatus through ProbeStatusEvent, paired ch1Fft and ch2Fft double arrays through
 * ProbeDataReady, and the shoulder box kind through ShoulderBoxStatusEvent. Connection flags for
 * probe and shoulder box can also be read directly.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public enum ProbeStatusType
    {
        /// <summary>
        /// None is -1, so a zero default of ProbeStatusType is Tone, not None.
        /// </summary>
        None = -1,
        Tone = 0,
        Click = 1
    }

    public enum ProbeStatus
    {
        /// <summary>
        /// Open has no explicit value and so is 0. The numbering then skips 1 and resumes at
        /// Blocking = 2, so casting 1 to ProbeStatus gives an unnamed value.
        /// </summary>
        Open,
        Blocking = 2,
        Leaking = 3,
        InEar = 4,
        EarWax = 5,
        NoProbe = 6,
        Noisy = 7,
        ProbeConnected = 8,
        StimulusExceeded = 9,
        Testing = 10,
        NotCalibrated = 11,
        LeakingError = 12,
        Invalid = 13,
        HardwarePressureValve = 14,
        Off = 15,
        LevelAdjust = 16
    };

    public delegate void ProbeStatusDelegate(ProbeStatus probeStatus);

    /// <summary>
    /// Both channel arrays arrive in the same call, so a handler gets channel 1 and channel 2 data
    /// together.
    /// </summary>
    public delegate void ProbeDataReadyDelegate(double[] ch1Fft, double[] ch2Fft);

    public interface IProbeStatusMonitor
    {
        ProbeStatusType Type { get; set; }

        bool IsRunning { get; }

        void Start();

        void Stop();

        bool ProbeConnected { get; }

        bool ShoulderBoxConnected { get; }

        ShoulderBoxStatus ShoulderBoxStatus { get; }

        int Frequency { get; set; }

        double Level { get; set; }

        ProbeStatus ProbeStatus { get; }

        event ProbeStatusDelegate ProbeStatusEvent;

        event ProbeDataReadyDelegate ProbeDataReady;

        event ShoulderBoxStatusDelegate ShoulderBoxStatusEvent;      
    }
}
