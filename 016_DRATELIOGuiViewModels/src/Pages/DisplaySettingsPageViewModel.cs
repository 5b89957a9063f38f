/*
 * Holds three display values that start as copies of the given GeneralSettings and are edited
 * through change-checked setters. Each setter that receives a new value raises its change
 * notification and marks the page modified. RestoreSettings pushes the settings manager's
 * GeneralSettings back through those setters, and the base Undo then clears the modified flag.
 * UpdateSettings writes the three values into that same GeneralSettings object and returns true,
 * so the base Save goes on to store the module settings.
 */
using System;
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// Edits the display settings that the measurement views fall back on where a test or device
    /// gives none: ear sides interchanged, audiogram symbol set and view mode.
    /// </summary>
    public class DisplaySettingsPageViewModel : SettingsPageViewModel
    {
        /// <summary>
        /// Backing fields; the constructor fills them directly, so a new page raises no
        /// notifications and starts unmodified.
        /// </summary>
        private bool m_earSideIsInterchanged;
        private AudiogramSymbolSetEnum m_audiogramSymbolSet;
        private ViewModeEnum m_viewMode;

        public DisplaySettingsPageViewModel(GeneralSettings settings)
        {
            m_earSideIsInterchanged = settings.EarSideIsInterchanged;
            m_audiogramSymbolSet = settings.AudiogramSymbolSet;
            m_viewMode = settings.ViewMode;
        }

        /// <summary>
        /// Title is null while LanguageReader.Instance is null.
        /// </summary>
        public override Enum IconType => GeometryIconTypeEnum.Settings;

        public override string Title => LanguageReader.Instance?.GetString(StringIDEnum.IDS_SETTINGS_DISPLAY);

        /// <summary>
        /// The settings menu sets this to the page's position in its list and sorts the visible
        /// pages by it.
        /// </summary>
        public override int SortIndex { get; set; }

        /// <summary>
        /// The symbol sets that the audiograms have markers for.
        /// </summary>
        public IEnumerable<AudiogramSymbolSetEnum> SymbolSets { get; } = new[] { AudiogramSymbolSetEnum.Standard, AudiogramSymbolSetEnum.UK, AudiogramSymbolSetEnum.Japan, AudiogramSymbolSetEnum.Australia, AudiogramSymbolSetEnum.HongKong };

        /// <summary>
        /// The view modes that the measurement pages and the print rendering lay out.
        /// </summary>
        public IEnumerable<ViewModeEnum> ViewModes { get; } = new[] { ViewModeEnum.Stacked, ViewModeEnum.Combined, ViewModeEnum.Abreast, ViewModeEnum.Mono };

        public bool EarSideIsInterchanged
        {
            get => m_earSideIsInterchanged;
            set
            {
                // Skips writes of an equal value, such as a binding reselecting the current view
                // mode, so the page is not marked modified without a real change.
                if (m_earSideIsInterchanged == value)
                {
                    return;
                }

                m_earSideIsInterchanged = value;
                OnPropertyChanged(nameof(EarSideIsInterchanged));
                // The base IsModified setter notifies only when the flag flips, so the second of
                // two edits raises nothing for it.
                IsModified = true;
            }
        }

        public AudiogramSymbolSetEnum AudiogramSymbolSet
        {
            get => m_audiogramSymbolSet;
            set
            {
                if (m_audiogramSymbolSet == value)
                {
                    return;
                }

                m_audiogramSymbolSet = value;
                OnPropertyChanged(nameof(AudiogramSymbolSet));
                IsModified = true;
            }
        }

        public ViewModeEnum ViewMode
        {
            get => m_viewMode;
            set
            {
                if (m_viewMode == value)
                {
                    return;
                }

                m_viewMode = value;
                OnPropertyChanged(nameof(ViewMode));
                IsModified = true;
            }
        }

        protected override void RestoreSettings()
        {
            var settings = SettingsManager.Get<GeneralSettings>();
            // Going through the setters notifies the view of each value that differs. The setters
            // set IsModified to true, but the base Undo sets it back to false after this method
            // returns.
            EarSideIsInterchanged = settings.EarSideIsInterchanged;
            AudiogramSymbolSet = settings.AudiogramSymbolSet;
            ViewMode = settings.ViewMode;
        }

        protected override bool UpdateSettings()
        {
            // Changes only the in-memory instance held by the settings manager. Always returning
            // true makes the base Save persist the module settings, clear IsModified and invoke
            // SettingsSavedAction.
            var settings = SettingsManager.Get<GeneralSettings>();
            settings.EarSideIsInterchanged = EarSideIsInterchanged;
            settings.AudiogramSymbolSet = AudiogramSymbolSet;
            settings.ViewMode = ViewMode;
            return true;
        }
    }
}
