/*
 * Turns the pulse settings into the device's pulse parameter byte, refusing AM pulses and
 * multi-random presentation.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Seldavex.Hardware.TeslaHardware.Communication.Converters
{
    internal class PulseConverter
    {
        #region Private fields

        private readonly IPulseSettings pulseSettings;

        #endregion

        public PulseConverter(IPulseSettings pulseSettings)
        {
            this.pulseSettings = pulseSettings;
        }

        public byte GetPulseParameter(ToneSwitchMode toneSwitchMode)
        {
            // The AM check comes first, so an AM setting throws whatever its presentation.
            if (pulseSettings.PulseType == PulseType.AM)
                throw new NotSupportedException("AM pulse is not supported");

            // Discrete gives 0x01 and continuous gives 0x03, regardless of the tone switch mode.
            switch (pulseSettings.PulsePresentation)
            {
                case PulsePresentation.Discrete:
                    return 0x01;

                case PulsePresentation.Continuous:
                    return 0x03;

                // Example: multi-constant gives 0x02 with a steady tone switch and 0x04 with any
                // other mode, such as pulsed.
                case PulsePresentation.MultiConstant:
                    return toneSwitchMode == ToneSwitchMode.Steady
                        ? (byte)0x02
                        : (byte)0x04;

                case PulsePresentation.MultiRandom:
                    throw new NotSupportedException("MultiRandom is not supported");

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
