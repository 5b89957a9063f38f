/*
 * Stores tone and speech data keyed by transducer type and angle, in two independent maps. Each
 * Set replaces what was stored for that pair and the matching Get reads it back through the same
 * key; tone and speech entries for one pair never affect each other.
 */
namespace ZALNERO.Common.AudiometerCore.Calibration.Cache
{
    #region Using

    using System;
    using ZALNERO.Common.CommonTools.CollectionTools;
    using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

    #endregion

    internal class ConditionalStandardData
    {
        #region Fields

        private readonly SimpleDictionary<Tuple<TransducerType, int>, ToneData> toneValues;
        private readonly SimpleDictionary<Tuple<TransducerType, int>, SpeechData> speechValues;

        #endregion

        #region Constructors and Destructors

        public ConditionalStandardData()
        {
            toneValues = new SimpleDictionary<Tuple<TransducerType, int>, ToneData> {AddIfMissing = true, DefaultValueCreator = () => new ToneData()};
            speechValues = new SimpleDictionary<Tuple<TransducerType, int>, SpeechData> {AddIfMissing = true, DefaultValueCreator = () => new SpeechData()};
        }

        #endregion

        #region Public Methods

        public void SetToneData(TransducerType transducerType, int angle, ToneData toneData)
        {
            // Tuple.Create builds a new key on each call, and tuples compare by their components,
            // so a later Get with the same type and angle finds this entry.
            toneValues[Tuple.Create(transducerType, angle)] = toneData;
        }

        public ToneData GetToneData(TransducerType transducerType, int angle)
        {
            return toneValues[Tuple.Create(transducerType, angle)];
        }

        public void SetSpeechData(TransducerType transducerType, int angle, SpeechData speechData)
        {
            speechValues[Tuple.Create(transducerType, angle)] = speechData;
        }

        public SpeechData GetSpeechData(TransducerType transducerType, int angle)
        {
            return speechValues[Tuple.Create(transducerType, angle)];
        }

        #endregion
    }
}
