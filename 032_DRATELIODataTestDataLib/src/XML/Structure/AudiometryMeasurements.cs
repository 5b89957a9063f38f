/*
 * Holds a set of tone audiometry results in the serialized ToneAudiometryList array. It exposes
 * XmlIgnore'd summary properties computed from that array on each read. Ear side and method checks
 * scan every tone. Display settings are read from the first tone only. HasData answers whether
 * this object is of a requested measurements type and has tones for an ear. Merge appends another
 * object's tones to this array.
 */
using DRATELIO.Data.TestDataLib.Audiometry;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DRATELIO.Data.TestDataLib.XML.Structure
{
    public class AudiometryMeasurements : Measurements, IAudiometryMeasurements
    {
        [XmlIgnore]
        public IEnumerable<Tone> ToneAudiometries => ToneAudiometryList;
        public Tone[] ToneAudiometryList { get; set; }

        [XmlIgnore]
        public bool HasManualToneAudiometry
        {
            get
            {
                if (ToneAudiometryList == null) return false;
                return ToneAudiometryList.Any(t => ThresholdMethodEnum.Manual == t.ThresholdMethod);
            }
        }
        [XmlIgnore]
        public bool HasAutomaticToneAudiometry
        {
            get
            {
                if (ToneAudiometryList == null) return false;
                return ToneAudiometryList.Any(t => ThresholdMethodEnum.HughsonWestlake == t.ThresholdMethod);
            }
        }
        [XmlIgnore]
        public bool HasThresholds
        {
            get
            {
                if (ToneAudiometryList == null) return false;
                return ToneAudiometryList.Any(t => t.Thresholds.Length > 0);
            }
        }
        [XmlIgnore]
        public EarSide EarSide
        {
            get
            {
                // The guard also ensures the array is non-empty before [0] is indexed. If only
                // tones with other threshold methods are present, the result is Undefined. For
                // example, tones Left, Left give Left, while Left, Right give Both.
                if (HasManualToneAudiometry || HasAutomaticToneAudiometry)
                {
                    EarSide firstEarSide = ToneAudiometryList[0].EarSide;
                    bool isEarSideInconsistent = ToneAudiometryList.Any(tone => tone.EarSide != firstEarSide);
                    return isEarSideInconsistent ? EarSide.Both : firstEarSide;
                }
                return EarSide.Undefined;
            }
        }
        [XmlIgnore]
        public bool? ShowsEarSidesInterchanged
        {
            get
            {
                if (HasManualToneAudiometry || HasAutomaticToneAudiometry)
                {
                    // The value comes from the first tone even when that tone is neither manual
                    // nor automatic.
                    return ToneAudiometryList[0].ShowEarSidesInterchanged;
                }
                return null;
            }
        }
        [XmlIgnore]
        public DisplayTypeEnum? DisplayType
        {
            get
            {
                // A lifted comparison with null is false, so a null or empty array, or an enum
                // value of 0, all give null. For example, a DisplayType of 0 returns null.
                var isDisplayTypeSet = ToneAudiometryList?.FirstOrDefault()?.DisplayType > 0;
                return isDisplayTypeSet ? ToneAudiometryList[0].DisplayType : (DisplayTypeEnum?)null;
            }
        }
        [XmlIgnore]
        public AudiogramSymbolSetEnum? SymbolSet
        {
            get
            {
                var isSymbolSetSet = ToneAudiometryList?.FirstOrDefault()?.SymbolSet > 0;
                return isSymbolSetSet ? ToneAudiometryList[0].SymbolSet : (AudiogramSymbolSetEnum?)null;
            }
        }
        [XmlIgnore]
        public BCLineStyleEnum? BoneLineStyle
        {
            get
            {
                var isBoneLineStyleSet = ToneAudiometryList?.FirstOrDefault()?.BoneLineStyle > 0;
                return isBoneLineStyleSet ? ToneAudiometryList[0].BoneLineStyle : (BCLineStyleEnum?)null;
            }
        }

        public bool HasData<T>() where T : IMeasurements =>
            this is T && (HasManualToneAudiometry || HasAutomaticToneAudiometry);

        public bool HasData<T>(EarSide earSide) where T : IMeasurements
        {
            // Both needs at least one Right tone and one Left tone. A tone marked Both alone does
            // not count, so tones Right and Both return false.
            if (EarSide.Both == earSide) return HasData<T>(EarSide.Right) && HasData<T>(EarSide.Left);

            // Unlike the parameterless overload, tones with any threshold method count here.
            return this is T && ToneAudiometryList?.Length > 0 && ToneAudiometryList.Any(t => earSide == t.EarSide);
        }

        public void Merge(IMeasurements measurements)
        {
            if (measurements is IAudiometryMeasurements audiometryMeasurements)
            {
                if(audiometryMeasurements.ToneAudiometries != null)
                {
                    // A null own array is treated as empty. Incoming tones go after the existing
                    // ones, and duplicates are kept, so merging an object with itself doubles its
                    // tones.
                    ToneAudiometryList = (ToneAudiometryList ?? new Tone[] { })
                        .Concat(audiometryMeasurements.ToneAudiometries)
                        .ToArray();
                }
            }
            else throw new NotImplementedException($"only IAudiometryMeasurements can be merged");
        }
    }
}
