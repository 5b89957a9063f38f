/*
 * User-entered maximum levels per transducer type that replace the standard's ones while active,
 * and the speech reserved range that goes with them.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public interface ICustomStandard
    {
        bool Active { get; set; }

        void SetMaximumLevels(TransducerType transducerType, IEnumerable<LevelInfo> maximumLevels);

        IEnumerable<LevelInfo> GetMaxLevels(TransducerType transducerType);

        int GetSpeechReservedRange(TransducerType transducerType);
    }
}
