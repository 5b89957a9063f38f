/*
 * Keeps the four facility lines of the report header in a four-slot array. FacilityInfo1 to
 * FacilityInfo4 each read one slot and write it through SetFacilityInfo, which compares, stores,
 * notifies and marks the page modified. The constructor copies the given ReportSettings without
 * notification. RestoreSettings and UpdateSettings copy the four values between the page and the
 * settings manager's ReportSettings.
 */
using System;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// Edits the report settings: the four lines of facility information in the report header.
    /// </summary>
    public class ReportSettingsPageViewModel : SettingsPageViewModel
    {
        /// <summary>
        /// Slot index is the property number minus one; slots 0 to 3 match FacilityInfo1 to
        /// FacilityInfo4.
        /// </summary>
        private readonly string[] m_facilityInfos = new string[4];

        public ReportSettingsPageViewModel(ReportSettings settings)
        {
            m_facilityInfos[0] = settings.FacilityInfo1;
            m_facilityInfos[1] = settings.FacilityInfo2;
            m_facilityInfos[2] = settings.FacilityInfo3;
            m_facilityInfos[3] = settings.FacilityInfo4;
        }

        public override Enum IconType => GeometryIconTypeEnum.ReportSettings;

        public override string Title => LanguageReader.Instance?.GetString(StringIDEnum.ReportSettingsTitle);

        public override int SortIndex { get; set; }

        public string LocalizedFacilityInfoLabel => LanguageReader.Instance?.GetString(StringIDEnum.Common_FacilityInfo);

        /// <summary>
        /// For example, setting FacilityInfo2 to a new text writes slot 1 and raises a change for
        /// the name "FacilityInfo2".
        /// </summary>
        public string FacilityInfo1 { get => m_facilityInfos[0]; set => SetFacilityInfo(0, value, nameof(FacilityInfo1)); }

        public string FacilityInfo2 { get => m_facilityInfos[1]; set => SetFacilityInfo(1, value, nameof(FacilityInfo2)); }

        public string FacilityInfo3 { get => m_facilityInfos[2]; set => SetFacilityInfo(2, value, nameof(FacilityInfo3)); }

        public string FacilityInfo4 { get => m_facilityInfos[3]; set => SetFacilityInfo(3, value, nameof(FacilityInfo4)); }

        protected override void RestoreSettings()
        {
            var settings = SettingsManager.Get<ReportSettings>();
            FacilityInfo1 = settings.FacilityInfo1;
            FacilityInfo2 = settings.FacilityInfo2;
            FacilityInfo3 = settings.FacilityInfo3;
            FacilityInfo4 = settings.FacilityInfo4;
        }

        protected override bool UpdateSettings()
        {
            // Writes into the manager's shared ReportSettings; returning true lets the base Save
            // persist the module settings and clear IsModified.
            var settings = SettingsManager.Get<ReportSettings>();
            settings.FacilityInfo1 = FacilityInfo1;
            settings.FacilityInfo2 = FacilityInfo2;
            settings.FacilityInfo3 = FacilityInfo3;
            settings.FacilityInfo4 = FacilityInfo4;
            return true;
        }

        /// <summary>
        /// propertyName must be the name of the public property mapped to the slot, or the bound
        /// field is not refreshed.
        /// </summary>
        private void SetFacilityInfo(int index, string value, string propertyName)
        {
            // String == compares contents, so retyping the same text, or null over null, leaves
            // the page unmodified.
            if (m_facilityInfos[index] == value)
            {
                return;
            }

            m_facilityInfos[index] = value;
            OnPropertyChanged(propertyName);
            IsModified = true;
        }
    }
}
