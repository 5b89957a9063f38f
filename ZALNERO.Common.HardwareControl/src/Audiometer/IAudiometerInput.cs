/*
 * The attenuator in front of one analog input.
 */
namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IAudiometerInput
    {
        double InputDamping { get; set; }

        /// <summary>
        /// Null when the input has no 25 dB boost.
        /// </summary>
        bool? Boost25dB { get; set; }
    }
}
