/*
 * Holds one patient's audiometry results as eight typed arrays, one per test kind, and derives
 * summary values from them. The arrays are the XML-serialized state; the matching enumerable
 * views, the combined sequence and all derived flags and settings are ignored by the serializer
 * and recomputed on every read. The combined sequence always runs tone, speech, QuickSin, SISI,
 * ABLB, MLB, tone decay, then Langenbeck, so anything taken from its first entry comes from the
 * earliest non-empty kind in that order. Merge appends another instance's entries onto these
 * arrays.
 */
namespace DRATELIO.Common.TestData.XML.Structure {

    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    using DRATELIO.Common.TestData.Audiometry;
    using DRATELIO.Common.TestData.Enums;
    using DRATELIO.Common.TestData.Interface;

    public class AudiometryMeasurements : Measurements, IAudiometryMeasurements {

        /// <summary>
        /// These read-only views return the serialized arrays themselves, so they are null whenever
        /// the matching array is null.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<Tone> ToneAudiometries { get { return ToneAudiometryList; } }

        [XmlIgnore]
        public IEnumerable<Speech> SpeechAudiometries { get { return SpeechAudiometryList; } }

        [XmlIgnore]
        public IEnumerable<QuickSin> QuickSinAudiometries { get { return QuickSinAudiometryList; } }

        [XmlIgnore]
        public IEnumerable<Sisi> SisiAudiometries { get { return SisiAudiometryList; } }

        [XmlIgnore]
        public IEnumerable<Ablb> AblbAudiometries { get { return AblbAudiometryList; } }

        [XmlIgnore]
        public IEnumerable<Mlb> MlbAudiometries { get { return MlbAudiometryList; } }

        [XmlIgnore]
        public IEnumerable<ToneDecay> ToneDecayAudiometries { get { return ToneDecayAudiometryList; } }

        [XmlIgnore]
        public IEnumerable<Langenbeck> LangenbeckAudiometries { get { return LangenbeckAudiometryList; } }

        /// <summary>
        /// Walks every stored audiometry of all kinds as one sequence. It is rebuilt lazily on each
        /// access, so it always reflects the arrays' current contents.
        /// </summary>
        [XmlIgnore]
        private IEnumerable<AudiometryBase> AllAudiometries {

            get {

                // Each null view is replaced by an empty sequence, so a missing kind is skipped
                // rather than throwing.
                return (ToneAudiometries ?? Enumerable.Empty<AudiometryBase>())
                    .Concat(SpeechAudiometries ?? Enumerable.Empty<AudiometryBase>())
                    .Concat(QuickSinAudiometries ?? Enumerable.Empty<AudiometryBase>())
                    .Concat(SisiAudiometries ?? Enumerable.Empty<AudiometryBase>())
                    .Concat(AblbAudiometries ?? Enumerable.Empty<AudiometryBase>())
                    .Concat(MlbAudiometries ?? Enumerable.Empty<AudiometryBase>())
                    .Concat(ToneDecayAudiometries ?? Enumerable.Empty<AudiometryBase>())
                    .Concat(LangenbeckAudiometries ?? Enumerable.Empty<AudiometryBase>());
            }
        }

        /// <summary>
        /// Only these settable arrays are written to and read from XML; each may be null when that
        /// kind was never recorded.
        /// </summary>
        public Tone[] ToneAudiometryList { get; set; }

        public Speech[] SpeechAudiometryList { get; set; }

        public QuickSin[] QuickSinAudiometryList { get; set; }

        public Sisi[] SisiAudiometryList { get; set; }

        public Ablb[] AblbAudiometryList { get; set; }

        public Mlb[] MlbAudiometryList { get; set; }

        public ToneDecay[] ToneDecayAudiometryList { get; set; }

        public Langenbeck[] LangenbeckAudiometryList { get; set; }

        /// <summary>
        /// The three threshold-method flags count only tone entries whose method matches; a null
        /// array gives false because a null result compared with true is false.
        /// </summary>
        [XmlIgnore]
        public bool HasManualToneAudiometry { get { return ToneAudiometryList?.Any(t => t.ThresholdMethod == ThresholdMethodEnum.Manual) == true; } }

        [XmlIgnore]
        public bool HasAutomaticToneAudiometry { get { return ToneAudiometryList?.Any(t => t.ThresholdMethod == ThresholdMethodEnum.HughsonWestlake) == true; } }

        [XmlIgnore]
        public bool HasSecondaryManualToneAudiometry { get { return ToneAudiometryList?.Any(t => t.ThresholdMethod == ThresholdMethodEnum.SecondaryManual) == true; } }

        /// <summary>
        /// True when at least one tone entry has a non-null, non-empty threshold array.
        /// </summary>
        [XmlIgnore]
        public bool HasThresholds { get { return ToneAudiometryList?.Any(t => t.Thresholds?.Length > 0) == true; } }        

        [XmlIgnore]
        public bool HasSpeechAudiometry { get { return SpeechAudiometryList?.Any() == true; } }

        [XmlIgnore]
        public bool HasScores { get { return SpeechAudiometryList?.Any(s => s.Scores.Length > 0) == true; } }

        /// <summary>
        /// Reads straight through to PureToneAverages, which starts as PureToneAverages.Null.
        /// </summary>
        [XmlIgnore]
        public bool HasPureToneAverages { get { return PureToneAverages.HasAnyData; } }

        /// <summary>
        /// True when any speech entry is a Freiburger, or when the stored speech array is itself a
        /// Freiburger array, which holds even if that array is empty.
        /// </summary>
        [XmlIgnore]
        public bool HasFreiburgerAudiometry { get { return SpeechAudiometries?.OfType<Freiburger>().Any() == true || SpeechAudiometries as Freiburger[] != null; } }

        [XmlIgnore]
        public bool HasQuickSinAudiometry { get { return QuickSinAudiometryList?.Any() == true; } }

        [XmlIgnore]
        public bool HasSisiAudiometry { get { return SisiAudiometryList?.Any() == true; } }

        [XmlIgnore]
        public bool HasAblbAudiometry { get { return AblbAudiometryList?.Any() == true; } }

        [XmlIgnore]
        public bool HasMlbAudiometry { get { return MlbAudiometryList?.Any() == true; } }

        [XmlIgnore]
        public bool HasToneDecayAudiometry { get { return ToneDecayAudiometryList?.Any() == true; } }

        [XmlIgnore]
        public bool HasLangenbeckAudiometry { get { return LangenbeckAudiometryList?.Any() == true; } }

        [XmlIgnore]
        public EarSide EarSide {

            get {               

                // The tone part of this test uses the three threshold-method flags, so tone
                // entries with any other method do not make the side defined on their own.
                if (HasManualToneAudiometry || HasAutomaticToneAudiometry || HasSecondaryManualToneAudiometry ||
                    HasSpeechAudiometry || HasQuickSinAudiometry || HasSisiAudiometry || HasAblbAudiometry ||
                    HasMlbAudiometry || HasToneDecayAudiometry || HasLangenbeckAudiometry) {

                    // First cannot fail here because at least one flagged list is non-empty.
                    var firstEarSide = AllAudiometries.First().EarSide;

                    // A single shared side is returned as is; for example right tone plus right
                    // speech gives Right, while right tone plus left speech gives Both.
                    if (!AllAudiometries.Any(a => a.EarSide != firstEarSide)) {

                        return firstEarSide;
                    }

                    return EarSide.Both;
                }

                return EarSide.Undefined;
            }
        }

        /// <summary>
        /// Taken from the first entry in combined order; null when there are no entries at all.
        /// </summary>
        [XmlIgnore]
        public bool? ShowsEarSidesInterchanged { get { return AllAudiometries.FirstOrDefault()?.ShowEarSidesInterchanged; } }

        [XmlIgnore]
        public DisplayTypeEnum? DisplayType {

            get {

                DisplayTypeEnum? display = AllAudiometries.FirstOrDefault()?.DisplayType;
                // An Undefined value on the first entry is reported as null, the same as having no
                // entries; otherwise the first entry's value is read again and returned.
                return display == null || display == DisplayTypeEnum.Undefined ? null : AllAudiometries.First().DisplayType;
            }
        }

        [XmlIgnore]
        public AudiogramSymbolSetEnum? SymbolSet { 
            
            get {
                
                var value = AllAudiometries.FirstOrDefault()?.SymbolSet;
                // Same rule as DisplayType: only a defined symbol set on the first entry is passed
                // on.
                return value == null || value == AudiogramSymbolSetEnum.Undefined ? null : AllAudiometries.First().SymbolSet;
            }
        }

        [XmlIgnore]
        public BCLineStyleEnum? BoneLineStyle {
            
            get {
                
                var value = AllAudiometries.FirstOrDefault()?.BoneLineStyle;
                // Same rule again for the bone-conduction line style of the first entry.
                return value == null || value == BCLineStyleEnum.Undefined ? null : AllAudiometries.First().BoneLineStyle;
            }
        }

        /// <summary>
        /// Starts as PureToneAverages.Null rather than null, so HasPureToneAverages works on a new
        /// instance.
        /// </summary>
        public PureToneAverages PureToneAverages { get; set; } = PureToneAverages.Null;

        /// <summary>
        /// Passes the configuration to every stored audiometry of all kinds, in combined order.
        /// </summary>
        public void UpdateFrom(IDeviceConfiguration deviceConfiguration) {

            foreach(var audiometry in AllAudiometries) {

                audiometry.UpdateFrom(deviceConfiguration);
            }
        }

        /// <summary>
        /// True only when this instance is of type T and at least one of the same ten flags used by
        /// EarSide is set.
        /// </summary>
        public bool HasData<T>() where T : IMeasurements { return this is T && (HasManualToneAudiometry || HasAutomaticToneAudiometry || HasSecondaryManualToneAudiometry || HasSpeechAudiometry || HasQuickSinAudiometry || HasSisiAudiometry || HasAblbAudiometry || HasMlbAudiometry || HasToneDecayAudiometry || HasLangenbeckAudiometry); }

        public bool HasData<T>(EarSide earSide) where T : IMeasurements {

            if (EarSide.Both == earSide) {

                // Both is answered as Right and Left separately, so it needs entries on each side;
                // an entry whose own side is Both matches neither half.
                return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);
            }

            // A single side matches only entries whose own side equals it exactly.
            return this is T && AllAudiometries.Any(t => earSide == t.EarSide);
        }

        /// <summary>
        /// Appends the other instance's entries after the existing ones, so values taken from the
        /// first entry keep coming from this instance whenever it already had that kind. Duplicates
        /// are kept and PureToneAverages is not merged.
        /// </summary>
        public void Merge(IMeasurements measurements) {

            // Any measurements that do not implement IAudiometryMeasurements are rejected with
            // NotImplementedException.
            if (!(measurements is IAudiometryMeasurements m)) {

                throw new System.NotImplementedException();
            }

            // A null incoming view leaves that list unchanged, even if it is null; an empty
            // incoming view turns a null list into an empty array.
            if (m.ToneAudiometries != null) {
                // A null existing list is treated as empty, and ToArray builds a new array that
                // replaces the old one.
                ToneAudiometryList = (ToneAudiometryList ?? new Tone[] { }).Concat(m.ToneAudiometries).ToArray();
            }
                
            if (m.SpeechAudiometries != null) {
                SpeechAudiometryList = (SpeechAudiometryList ?? new Speech[] { }).Concat(m.SpeechAudiometries).ToArray();
            }
                    
            if (m.QuickSinAudiometries != null) {
                QuickSinAudiometryList = (QuickSinAudiometryList ?? new QuickSin[] { }).Concat(m.QuickSinAudiometries).ToArray();
            }
                
            if (m.SisiAudiometries != null) {
                SisiAudiometryList = (SisiAudiometryList ?? new Sisi[] { }).Concat(m.SisiAudiometries).ToArray();
            }
                    
            if (m.AblbAudiometries != null) {
                AblbAudiometryList = (AblbAudiometryList ?? new Ablb[] { }).Concat(m.AblbAudiometries).ToArray();
            }

            if (m.MlbAudiometries != null) {
                MlbAudiometryList = (MlbAudiometryList ?? new Mlb[] { }).Concat(m.MlbAudiometries).ToArray();
            }
                    
            if (m.ToneDecayAudiometries != null) {
                ToneDecayAudiometryList = (ToneDecayAudiometryList ?? new ToneDecay[] { }).Concat(m.ToneDecayAudiometries).ToArray();
            }
                    
            if (m.LangenbeckAudiometries != null) {
                LangenbeckAudiometryList = (LangenbeckAudiometryList ?? new Langenbeck[] { }).Concat(m.LangenbeckAudiometries).ToArray();
            }
        }
    }
}
