/*
 * The standard's values that the device keeps in its calibration block: maximum level in dB HL and
 * the HL to SPL step per pure-tone frequency, in 1/100 dB. UpdateValues takes them from the current
 * standard; the write updater puts them into the block.
 */
using System;
using System.Linq;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Communication.Structures;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration
{
    internal class StandardValuesHandler
    {
        private readonly IAudiometerStandard standard;
        private readonly TransducerType transducerType;
        private short[] maxLevelHl;
        private short[] hlToSpl;

        public StandardValuesHandler(IAudiometerStandard standard, SingleTransducerTypeHandler transducerTypeHandler)
        {
            this.standard = standard;
            transducerType = transducerTypeHandler;
        }

        public void UpdateValues()
        {
            CalibrationInfo[] infos = HardwareFeatures.Frequencies
                .Select(frequency => standard.GetAudiometerStandardValue(SignalType.PureTone, transducerType, frequency, FilterType.Flat, FreeFieldMode.NotFreeField, 0))
                .ToArray();
            maxLevelHl = infos.Select(info => ToHardware(info.MaxLevelHL)).ToArray();
            hlToSpl = infos.Select(info => ToHardware(info.HlSplConversion)).ToArray();
        }

        /// <summary>
        /// Leaves the block as it is until UpdateValues has run.
        /// </summary>
        public void Apply(ref TransducerCalibration calibration)
        {
            if (maxLevelHl == null)
                return;
            calibration.MaxLevelHL.PureTone = maxLevelHl;
            calibration.HlToSpl.PureTone = hlToSpl;
        }

        private static short ToHardware(double level) => (short)Math.Round(level * Constants.LevelScale);
    }
}
