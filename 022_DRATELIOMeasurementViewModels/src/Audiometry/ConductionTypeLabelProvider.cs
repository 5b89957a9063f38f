/*
 * Builds the localized labels for each transducer type in audiometry views, with or without mask
 * text. Air and insert-phone labels come from one shared localized string and differ only by a
 * numeric suffix (" 1" or " 2") when UseAcOrIpExtension is set. Bone and sound-field labels never
 * carry a suffix. The two flags are fixed when the object is built, either passed in or worked out
 * from a list of tone tests. Each label is fetched from LanguageReader every time it is read, so
 * it follows the current language.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using System;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using System.Collections.Generic;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ConductionTypeLabelProvider
    {
        /// <summary>
        /// Suffixes added after a space to tell the air and insert-phone labels apart, for example
        /// "&lt;base&gt; 1" and "&lt;base&gt; 2".
        /// </summary>
        private const string m_acExtension = "1";
        private const string m_insertPhoneExtension = "2";

        /// <summary>
        /// Both flags are set as given. UseAcOrIpMaskExtension has no effect on GetLabel and only
        /// affects GetShortLabel.
        /// </summary>
        public ConductionTypeLabelProvider(bool useAcOrIpExtension, bool useAcOrIpMaskExtension)
        {
            this.UseAcOrIpExtension = useAcOrIpExtension;
            this.UseAcOrIpMaskExtension = useAcOrIpMaskExtension;
        }

        /// <summary>
        /// UseAcOrIpExtension is true only when the list holds at least one Air test and at least
        /// one Phones test. For example, Air plus Bone gives false, so the air label has no suffix.
        /// An empty list also gives false. A null list throws in Enumerable.Any.
        /// </summary>
        public ConductionTypeLabelProvider(IList<Tone> toneAudiometries)
        {
            this.UseAcOrIpExtension = toneAudiometries.Any(t => t.ConductionTypes == ConductionTypes.Air) &&
                                      toneAudiometries.Any(t => ConductionTypes.Phones == t.ConductionTypes);
            this.UseAcOrIpMaskExtension = this.UseAcOrIpExtension;
        }

        public bool UseAcOrIpMaskExtension { get; }
        public bool UseAcOrIpExtension { get; }

        internal string LocalizedAirConductionLabel
        {
            get
            {
                return this.UseAcOrIpExtension
                    ? LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68) + " " + m_acExtension
                    : LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68);
            }
        }

        /// <summary>
        /// Uses the same base string as the air label, so with the extension off the air and
        /// insert-phone labels are identical.
        /// </summary>
        internal string LocalizedInsertPhoneConductionLabel
        {
            get
            {
                return this.UseAcOrIpExtension
                    ? LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68) + " " + m_insertPhoneExtension
                    : LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68);
            }
        }

        internal string LocalizedAirConductionMaskLabel
        {
            get
            {
                return this.UseAcOrIpExtension
                    ? LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68) + " " + m_acExtension + " " + LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem48)
                    : LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68) + " " + LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem48);
            }
        }

        internal string LocalizedInsertPhoneConductionMaskLabel
        {
            get
            {
                return this.UseAcOrIpExtension
                    ? LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68) + " " + m_insertPhoneExtension + " " + LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem48)
                    : LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68) + " " + LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem48);
            }
        }

        /// <summary>
        /// Bone and sound-field labels ignore both flags.
        /// </summary>
        internal string LocalizedBoneConductionLabel
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem69); }
        }

        internal string LocalizedSoundFieldConductionLabel
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem70); }
        }

        internal string LocalizedBoneConductionMaskLabel
        {
            get { return LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem69) + " " + LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem48); }
        }

        /// <summary>
        /// Picks the full label for a transducer. Soundfield ignores mask because it has no mask
        /// variant. None throws InvalidEnumArgumentException, and any other undefined value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetLabel(ConductionTypes conductionType, bool mask = false)
        {
            switch (conductionType)
            {
                case ConductionTypes.Air:
                    return mask ? this.LocalizedAirConductionMaskLabel : LocalizedAirConductionLabel;
                case ConductionTypes.Phones:
                    return mask ? LocalizedInsertPhoneConductionMaskLabel : LocalizedInsertPhoneConductionLabel;
                case ConductionTypes.Bone:
                    return mask ? LocalizedBoneConductionMaskLabel : LocalizedBoneConductionLabel;
                case ConductionTypes.Soundfield:
                    return LocalizedSoundFieldConductionLabel;
                case ConductionTypes.None:
                    throw new InvalidEnumArgumentException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A short label carries the suffix only when both flags are true, because the suffixed
        /// property itself checks UseAcOrIpExtension. For example, mask flag true with extension
        /// false gives the plain base string. Short labels never include mask text.
        /// </summary>
        public string GetShortLabel(ConductionTypes conductionType)
        {
            switch (conductionType)
            {
                case ConductionTypes.Air:
                    return this.UseAcOrIpMaskExtension ? this.LocalizedAirConductionLabel : LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68);
                case ConductionTypes.Phones:
                    return this.UseAcOrIpMaskExtension ? this.LocalizedInsertPhoneConductionLabel : LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem68);
                case ConductionTypes.Bone:
                    return this.LocalizedBoneConductionLabel;
                case ConductionTypes.Soundfield:
                    return this.LocalizedSoundFieldConductionLabel;
                case ConductionTypes.None:
                    throw new InvalidEnumArgumentException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
