/*
 * Maps requested calibration filters and signals onto the filters and couplers the connected
 * audiometer hardware offers. Nothing about the hardware is known until the ConnectionEstablished
 * event fires. The handler then stores the control interface and fills the supported output and
 * transducer lists, so the query methods need an established connection. SafeGetCalibrationFilter
 * picks the filter a calibration is stored under, and GetHardwareFilter builds the flag value sent
 * to the hardware. Both rely on IsTransducerLinearized, which asks the hardware whether a
 * transducer supports linearized white noise. GetCoupler is a fixed table that needs no
 * connection.
 */
using System;
using System.Linq;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class CalibrationFeatures
    {
        private ZALNERO.Common.HardwareControl.Audiometer.IAudiometerControl audiometerControl;

        /// <summary>
        /// Uses no mapped insert masking and turns the FFT attenuator test on.
        /// </summary>
        public CalibrationFeatures(IHardwareControl hardware, params TransducerType[] additionalInsertTypes)
            : this(hardware, false, true, additionalInsertTypes)
        {
        }

        public CalibrationFeatures(IHardwareControl hardware, bool useMappedInsertMasking, bool attenuatorTestFft, params TransducerType[] additionalInsertTypes)
        {
            UseMappedInsertMasking = useMappedInsertMasking;
            AttenuatorTestFft = attenuatorTestFft;
            AdditionalInsertTypes = additionalInsertTypes;
            hardware.ConnectionEstablished += OnConnectionEstablished;
        }

        private void OnConnectionEstablished(IHardwareControl control)
        {
            audiometerControl = control.GetControlInterface<HardwareControl.Audiometer.IAudiometerControl>();

            SupportedOutputs = audiometerControl.SupportedOutputs.ToArray();
            // When the plain PressureModule output exists, its left and right outputs are left out
            // of the calibrated list, so {PressureModule, PressureModuleLeft, PressureModuleRight,
            // X} yields {PressureModule, X}. Otherwise both properties share the same array.
            SupportedCalibratedOutputs = SupportedOutputs.Contains(OutputTransducer.PressureModule) ?
                SupportedOutputs.Where(output => output != OutputTransducer.PressureModuleRight)
                .Where(output => output != OutputTransducer.PressureModuleLeft).ToArray()
                : SupportedOutputs;
            SupportedTypes = audiometerControl.SupportedTypes.ToArray();
        }

        public FilterType GetCalibrationFilter(FilterType filter, TransducerType transducerType)
        {
            FilterType? calibrationFilter = SafeGetCalibrationFilter(filter, transducerType);
            if (calibrationFilter.HasValue)
                return calibrationFilter.Value;

            throw new NotCalibratedException(string.Format("The transducer is not calibration with: {0}", filter));
        }

        /// <summary>
        /// Returns null instead of throwing when no calibration filter fits. For a free field
        /// transducer, a FreeField request becomes Natural and other filters pass through. For a
        /// linearized transducer, FreeField becomes NaturalLinear and other filters pass through.
        /// Any other transducer supports only Natural, and FreeField also maps to Natural.
        /// </summary>
        public FilterType? SafeGetCalibrationFilter(FilterType filterType, TransducerType transducerType)
        {
            if (transducerType == TransducerType.FreeField)
            {
                return filterType == FilterType.FreeField ? FilterType.Natural : filterType;
            }

            if (IsTransducerLinearized(transducerType))
            {
                return filterType == FilterType.FreeField ? FilterType.NaturalLinear : filterType;
            }

            switch (filterType)
            {
                case FilterType.Natural:
                case FilterType.FreeField:
                    return FilterType.Natural;
            }

            return null;
        }

        public bool IsTransducerLinearized(TransducerType transducerType)
        {
            // FreeField transducers never count as linearized, whatever the hardware reports.
            return transducerType != TransducerType.FreeField && audiometerControl.GetSupportsFilter(transducerType, SignalType.WhiteNoise, HardwareControl.Audiometer.FilterType.Linearized);
        }

        public HardwareControl.Audiometer.FilterType GetHardwareFilter(FilterType filter, SecondaryFilterType secondaryFilter, TransducerType transducerType, SignalType signal, int frequency)
        {
            // Starts from what the hardware supports for this exact signal. After that, the switch
            // and the transducer check can only turn linearization off, never on.
            bool useLinearized = audiometerControl.GetSupportsFilter(transducerType, signal, HardwareControl.Audiometer.FilterType.Linearized);
            // Tonal signals never use linearization, and diotic signals use it only up to 3150 Hz,
            // so 4000 Hz gives Unlinearized. Pulsed and modulated signals are rejected, and any
            // other signal keeps the hardware answer.
            switch (signal)
            {
                case SignalType.None:
                case SignalType.Pure:
                case SignalType.Warble:
                case SignalType.Analog:
                case SignalType.Narrowband:
                    useLinearized = false;
                    break;
                case SignalType.Diotic:
                    if (frequency > 3150)
                        useLinearized = false;
                    break;
                case SignalType.Pulsed:
                case SignalType.Modulated:
                    throw new ArgumentException();
            }

            // On a transducer without linearization a NaturalLinear request cannot be met and
            // throws. On a linearized transducer, an explicit Natural request still forces the
            // unlinearized filter.
            if (!IsTransducerLinearized(transducerType))
            {
                useLinearized = false;
                if (filter == FilterType.NaturalLinear)
                    throw new NotCalibratedException("The transducer is not calibrated with linearization.");
            }
            else
            {
                if (filter == FilterType.Natural)
                    useLinearized = false;
            }

            var hardwareFilter = useLinearized ? HardwareControl.Audiometer.FilterType.Linearized : HardwareControl.Audiometer.FilterType.Unlinearized;
            if (filter != FilterType.FreeFieldEquivalent)
                return hardwareFilter | (HardwareControl.Audiometer.FilterType)((int)secondaryFilter & 0xFFFF);

            // The free field equivalent flag is added only when the hardware supports it for this
            // transducer and signal. Otherwise the method throws rather than sending a filter
            // without the flag.
            if (!audiometerControl.GetSupportsFilter(transducerType, signal, HardwareControl.Audiometer.FilterType.FreeFieldEquivalent))
                throw new NotSupportedException("The transducer and signal type does not support equvalent free field filter.");

            hardwareFilter |= HardwareControl.Audiometer.FilterType.FreeFieldEquivalent;
            return hardwareFilter | (HardwareControl.Audiometer.FilterType)((int)secondaryFilter & 0xFFFF);
        }

        public OutputTransducer[] SupportedOutputs { get; private set; }

        public OutputTransducer[] SupportedCalibratedOutputs { get; private set; }

        public TransducerType[] SupportedTypes { get; private set; }

        public bool HasHighFrequencyFreeField { get; set; }

        public System.Collections.Generic.IEnumerable<TransducerType> AdditionalInsertTypes { get; private set; }

        public bool MapAllTransducersHeadset12 { get; set; }

        public bool UseMappedInsertMasking { get; private set; }

        public bool AttenuatorTestFft { get; private set;}

        public void CheckOutputSupported(OutputTransducer outputTransducer)
        {
            if (!SupportedOutputs.Contains(outputTransducer))
                throw new NotSupportedException(string.Format("The transducer {0} is not supported by this hardware.", outputTransducer));
        }

        /// <summary>
        /// Static lookup of the measurement coupler for a transducer type. Any type not listed
        /// yields Coupler.None.
        /// </summary>
        public static HardwareControl.Audiometer.Coupler GetCoupler(TransducerType transducerType)
        {
            switch (transducerType)
            {
                case TransducerType.Supraaural:
                case TransducerType.RightInsert:
                case TransducerType.EarPhoneSennheiser45:
                case TransducerType.Sennheiser25:
                case TransducerType.TDH49:
                case TransducerType.RionB71:
                    return HardwareControl.Audiometer.Coupler.Nbs9A;
                case TransducerType.Supraaural50:
                case TransducerType.Didel:
                case TransducerType.LeftInsert:
                case TransducerType.EDT_LEFT_ISOCOUP:
                case TransducerType.EarPhoneHDA300:
                case TransducerType.EarPhoneHDA200:
                    return HardwareControl.Audiometer.Coupler.Hats;
            }
            return HardwareControl.Audiometer.Coupler.None;
        }
    }
}
