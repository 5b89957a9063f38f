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
    /// pages under a title. It stores nothing itself; a view made for the settings of a settings
    /// page shows and edits them through that page, whose changes, Save and Undo are this page's.
    /// </summary>
    public class ViewSettingsPageViewModel : SettingsPageViewModel
    {
        private readonly StringIDEnum m_titleId;
        private readonly SettingsPageViewModel m_viewSettingsPageViewModel;

        public ViewSettingsPageViewModel(StringIDEnum titleId, FrameworkElement view, IEnumerable<SettingsPageViewModel> settingsPageViewModels, SettingsPageViewModel viewSettingsPageViewModel = null)
        {
            m_titleId = titleId;
            View = view;
            SettingsPageViewModels = settingsPageViewModels.ToList();

            m_viewSettingsPageViewModel = viewSettingsPageViewModel;
            if (viewSettingsPageViewModel != null)
            {
                view.DataContext = viewSettingsPageViewModel;
                viewSettingsPageViewModel.PropertyChanged += (sender, args) =>
                {
                    if (nameof(IsModified) == args.PropertyName)
                    {
                        IsModified = viewSettingsPageViewModel.IsModified;
                    }
                };
            }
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

            m_viewSettingsPageViewModel?.UpdateFrom(patientViewModel);
        }

        protected override void RestoreSettings() => m_viewSettingsPageViewModel?.Undo();

        /// <summary>
        /// The view's settings page saves them; this page becomes unmodified with it.
        /// </summary>
        protected override bool UpdateSettings()
        {
            m_viewSettingsPageViewModel?.Save();
            return false;
        }
    }
}
