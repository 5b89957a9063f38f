/*
 * The FFT the device runs over several of its inputs at once, against a reference input and
 * output. Each result arrives through NewMeasurement as one array of levels per measuring input.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.HitRem;

namespace ZALNERO.Common.HardwareControl.HitRem
{
    public interface IFftMultiInputsMeasurement
    {
        IReferenceControl ReferenceControl { get; }

        IList<IMeasureInputControl> MeasureInputControls { get; }

        FftMultiInputsMeasurementDelegate NewMeasurement { get; set; }

        double FrequencyStep { get; }

        bool CalibrationMode { get; set; }

        bool Continuous { get; set; }

        /// <summary>
        /// Writing it sends all settings to the device.
        /// </summary>
        int AverageCount { get; set; }

        int AverageTime { get; set; }

        int AverageCycles { get; set; }

        int ReadOutTime { get; set; }

        FftWindow FftWindow { get; set; }

        void Start();

        void Stop();
    }
}
