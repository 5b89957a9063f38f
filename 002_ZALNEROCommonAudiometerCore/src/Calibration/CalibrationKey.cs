/*
 * Identifies one calibration value by transducer, signal, filter and frequency, and gives these
 * keys an order for sorting and searching. CompareTo compares the fields in that order. It treats
 * related signals as one group and ignores frequency for signals that are not frequency dependent.
 * Keys that differ only in those ways therefore compare as equal. CreateTuple pairs a key with its
 * calibration value.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public struct CalibrationKey : IComparable<CalibrationKey>
    {
        public TransducerType       TransducerType;
        public SignalType           Signal;
        public FilterType           Filter;
        public int                  Frequency;

        public CalibrationKey(TransducerType transducerType, SignalType signal, int frequency, FilterType filter)
        {
            TransducerType = transducerType;
            Signal = signal;
            Filter = filter;
            Frequency = frequency;
        }

        public override string ToString()
        {
            return TransducerType + ", " + Signal + ", " + Filter + ", " + Frequency + " Hz";
        }

        public int CompareTo(CalibrationKey other)
        {
            int transducerComparison = TransducerType.CompareTo(other.TransducerType);
            if (transducerComparison != 0)
                return transducerComparison;

            // Warble and narrowband sort as pure tones, and the music, speech variant and rustle
            // signals sort as speech. So Warble at 1000 Hz and Pure at 1000 Hz compare as 0.
            int signalComparison = ConvertSignal(Signal).CompareTo(ConvertSignal(other.Signal));
            if (signalComparison != 0)
                return signalComparison;

            int filterComparison = Filter.CompareTo(other.Filter);
            if (filterComparison != 0)
                return filterComparison;

            // Only this key's signal decides whether frequency counts. Two Speech keys at 500 and
            // 1000 Hz compare as 0, while Pure at 500 Hz sorts before Pure at 1000 Hz.
            if (IsFrequencyDependant())
                return Frequency.CompareTo(other.Frequency);

            return 0;
        }

        private static SignalType ConvertSignal(SignalType signal)
        {
            switch (signal)
            {
                case SignalType.Warble:
                case SignalType.Narrowband:
                    return SignalType.Pure;
            }

            switch (signal)
            {
                case SignalType.Music:
                case SignalType.MusicLowPass:
                case SignalType.MusicBackgroundSpeech:
                case SignalType.MusicBackgroundNoise:
                case SignalType.SpeechLowPass:
                case SignalType.SpeechBackgroundSpeech:
                case SignalType.Rustle:
                    return SignalType.Speech;
            }

            return signal;
        }

        private bool IsFrequencyDependant()
        {
            var signal = Signal;
            switch (signal)
            {
                case SignalType.Pure:
                case SignalType.Warble:
                case SignalType.Narrowband:
                case SignalType.Diotic:
                    return true;
            }

            return false;
        }

        public static Tuple<CalibrationKey, double> CreateTuple(TransducerType transducerType, SignalType signalType, int frequency, FilterType filterType, double value)
        {
            return new Tuple<CalibrationKey, double>(new CalibrationKey(transducerType, signalType, frequency, filterType), value );
        }
    }
}
