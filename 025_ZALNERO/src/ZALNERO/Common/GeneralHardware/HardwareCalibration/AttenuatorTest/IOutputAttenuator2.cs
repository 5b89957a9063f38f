/*
 * Output channel settings for the second attenuator test, each channel carrying its own supported
 * outputs and signals. Levels are integers, and calibration level, extended range and pulse are
 * nullable.
 */
using ZALNERO.Common.GeneralHardware.Attributes;
using ZALNERO.Common.GeneralHardware.Audiometer;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.HardwareCalibration.AttenuatorTest
{
    public interface IOutputAttenuator2
    {
        DirectOutputTransducer[] SupportedOutputs { [RemoteConstant] get; }
        DirectOutputTransducer Output { get; set; }

        IEnumerable<TestSignal> SupportedSignals { [RemoteConstant] get; }
        TestSignal Signal { get; set; }
        int Frequency { get; set; }
        int AttenuatorLevel { get; set; }
        /// <summary>
        /// Nullable here, unlike the double CalibrationLevel in IOutputAttenuator.
        /// </summary>
        int? CalibrationLevel { get; set; }

        bool? ExtendedRange { get; set; }
        bool ToneSwitch { get; set; }
        bool? Pulse { get; set; }

        event SoundChangeDelegate SoundChange;
    }
}
