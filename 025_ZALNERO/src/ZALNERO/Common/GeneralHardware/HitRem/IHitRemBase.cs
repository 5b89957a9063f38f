/*
 * Settings shared by every test box and real-ear measurement: signal type and frequency, warble,
 * input level, coil current, transducers, battery simulator, repetition, reference method and
 * correction curve. It also sets maximum-level limits and raises battery-current and warning
 * events. Each concrete measurement interface adds its own parameters and result events on top.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IHitRemBase : IMeasurement
    {
        SignalType SignalType { get; set; }
        int Frequency { get; set; }
        double WarbleIntensity { get; set; }
        double WarbleFrequency { get; set; }
        double InputLevel { get; set; }
        double CoilCurrent { get; set; }
        OutputTransducer OutputTransducer { get; set; }
        InputTransducer RefenceTransducer { get; set; }
        InputTransducer MeasuringTransducer { get; set; }
        Battery BatterySimulator { get; set; }

        bool Continuous { get; set; }
        int ContinuousDelay { get; set; }
        int Precondition { get; set; }
        int MeasurementCount { get; set; }
        bool IgnoreNoise { get; set; }
        bool UseRmsMeter { get; set; }
        double ReferenceTolerance { get; set; }

        bool HasSubstitutionReference { get; }

        IMonitor Monitor { get; }

        ReferenceMethod ReferenceMethod { get; set; }

        CorrectionCurve CustomCorrectionCurve { get; set; }

        /// <summary>
        /// The three setters cover a limit at one frequency, a broadband limit and a general limit.
        /// </summary>
        void SetMeasuringMaxLevel(int frequency, double maxLevel);
        void SetMeasuringBroadbandMaxLevel(double maxLevel);
        void SetGeneralMeasuringMaxLevel(double maxLevel);

        event BatteryCurrentDelegate BatteryCurrent;
        event WarningDelegate Warning;

        bool SaveReferenceDataToOppposite { get; set; }
    }
}
