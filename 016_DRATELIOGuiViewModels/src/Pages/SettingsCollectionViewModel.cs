/*
 * Builds the settings menu from the given pages, dropping nulls and appending a newly created
 * logger page as the last entry. Each page's SortIndex is set to its position in that list. A
 * live-filtered collection view over the list shows only pages whose IsVisible is true, sorted by
 * SortIndex. AllSettingsPageViewModels still yields every page, hidden ones included.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// The settings menu: the given pages in their order, followed by the logging page. The menu
    /// lists the visible pages only; the logging page is shown and hidden by ToggleLoggingPage.
    /// </summary>
    public class SettingsCollectionViewModel : MenuItemViewModel
    {
        private readonly List<SettingsPageViewModel> m_settingsPageViewModels;

        public SettingsCollectionViewModel(IEnumerable<SettingsPageViewModel> settingsPageViewModels)
        {
            // The logger page starts from the settings manager's LoggerSettings.
            LoggerSettingsPageViewModel = new LoggerSettingsPageViewModel(SettingsManager.Get<LoggerSettings>(), null);

            // Example: pages A, null, B become A, B, logger page, with SortIndex 0, 1 and 2;
            // removing nulls first leaves no gaps in the numbering.
            m_settingsPageViewModels = settingsPageViewModels.Where(p => p != null).Append(LoggerSettingsPageViewModel).ToList();
            for (int index = 0; index < m_settingsPageViewModels.Count; index++)
            {
                m_settingsPageViewModels[index].SortIndex = index;
            }

            // Live filtering on IsVisible re-runs the filter when a page raises a change for that
            // property.
            SettingsPageViewModels = new CollectionViewSource
            {
                Source = m_settingsPageViewModels,
                IsLiveFilteringRequested = true,
                LiveFilteringProperties = { nameof(MenuItemViewModel.IsVisible) }
            }.View;
            // The cast holds because the source list contains only SettingsPageViewModel items.
            SettingsPageViewModels.Filter = p => ((SettingsPageViewModel)p).IsVisible;
            SettingsPageViewModels.SortDescriptions.Add(new SortDescription(nameof(SettingsPageViewModel.SortIndex), ListSortDirection.Ascending));
        }

        public override Enum IconType => GeometryIconTypeEnum.Settings;

        public ICollectionView SettingsPageViewModels { get; }

        public LoggerSettingsPageViewModel LoggerSettingsPageViewModel { get; }

        public IEnumerable<SettingsPageViewModel> AllSettingsPageViewModels => m_settingsPageViewModels;

        public void ToggleLoggingPage()
        {
            // Refresh re-applies filter and sort right away, so the logger page appears or
            // disappears at once.
            LoggerSettingsPageViewModel.IsVisible = !LoggerSettingsPageViewModel.IsVisible;
            SettingsPageViewModels.Refresh();
        }
    }
}
