/*
 * Describes what the device offers: a fixed frequency list, the supported signal types and the
 * DD45 transducer.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;


namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal class HardwareFeatures
    {
        /// <summary>
        /// Order matters here: TransducerCalibration uses a frequency's position in this list to
        /// index its calibration table, so 1000 Hz is entry 4.
        /// </summary>
        public static readonly int[] Frequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        public IEnumerable<SignalType> SupportedSignalTypes
        {
            get
            {
                yield return SignalType.None;
                yield return SignalType.PureTone;
                yield return SignalType.FastBlipped;
            }
        }

        public TransducerType TransducerType => TransducerType.DD45;
    }
}
