/*
 * Reports the available wave files, the left and right outputs and whether tube calibration is
 * used. It also checks the suite version and returns the actual version through an out parameter.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IHardwareSettings
    {
        IEnumerable<string> AvailableWaveFiles { get; }
        OutputTransducer LeftOutput { get; }
        OutputTransducer RightOutput { get; }
        bool UseHardwareTubeCalibration { get; }

        bool IsSupportedSuiteVersion(out Version actualSuiteVersion);
    }
}
