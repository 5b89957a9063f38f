using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// A settings page of a module window made from a title and a view, or a group of settings
    /// pages under a title. It stores nothing itself.
    /// </summary>
    public class ViewSettingsPageViewModel : SettingsPageViewModel
    {
        private readonly StringIDEnum m_titleId;

        public ViewSettingsPageViewModel(StringIDEnum titleId, FrameworkElement view, IEnumerable<SettingsPageViewModel> settingsPageViewModels)
        {
            m_titleId = titleId;
            View = view;
            SettingsPageViewModels = settingsPageViewModels.ToList();
        }

        public override Enum IconType => GeometryIconTypeEnum.Settings;

        public override string Title => LanguageReader.Instance?.GetString(m_titleId);

        public override int SortIndex { get; set; }

        public FrameworkElement View { get; }

        /// <summary>
        /// The settings pages of the group, shown below it in the menu.
        /// </summary>
        public IReadOnlyList<SettingsPageViewModel> SettingsPageViewModels { get; }

        public override void UpdateFrom(PatientViewModel patientViewModel)
        {
            foreach (var settingsPageViewModel in SettingsPageViewModels)
            {
                settingsPageViewModel.UpdateFrom(patientViewModel);
            }
        }

        protected override void RestoreSettings()
        {
        }

        protected override bool UpdateSettings() => false;
    }
}
