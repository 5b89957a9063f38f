/*
 * The output filter of one channel, set up for a transducer type and coupler; Apply sends it.
 */
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IFilter
    {
        FilterType Filter { get; set; }

        Coupler Coupler { get; set; }

        TransducerType TransducerType { get; set; }

        /// <summary>
        /// One point of the hearing loss simulator's curve.
        /// </summary>
        void SetHearingLossLevel(int frequency, double level);

        void Apply();
    }
}
