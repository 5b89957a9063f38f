/*
 * Edits the user interface language. The value starts from the settings passed in, and changing it
 * marks the page as modified. RestoreSettings reads the language again from SettingsManager's
 * GeneralSettings, and UpdateSettings writes it there and applies it to the LanguageReader at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// Edits the basic setting of the module: the language of the user interface.
    /// </summary>
    public class BasicSettingsPageViewModel : SettingsPageViewModel
    {
        private LanguageEnum m_language;

        public BasicSettingsPageViewModel(GeneralSettings settings)
        {
            m_language = settings.Language;
        }

        public override Enum IconType => GeometryIconTypeEnum.BasicSettings;

        public override string Title => LanguageReader.Instance?.GetString(StringIDEnum.GeneralSettingsTitle);

        public override int SortIndex { get; set; }

        /// <summary>
        /// Only the languages that LanguageProvider.SessionsLanguages lists can be chosen.
        /// </summary>
        public IEnumerable<LanguageEnum> Languages => LanguageProvider.SessionsLanguages.Select(item => item.Language);

        public string LocalizedLanguageLabel => LanguageReader.Instance?.GetString(StringIDEnum.Common_Language);

        public LanguageEnum Language
        {
            get => m_language;
            set
            {
                if (m_language == value)
                {
                    return;
                }

                m_language = value;
                OnPropertyChanged(nameof(Language));
                // IsModified is set only when the value actually differs.
                IsModified = true;
            }
        }

        protected override void RestoreSettings()
        {
            // This goes through the property setter, so a different stored value raises a
            // notification and sets IsModified.
            Language = SettingsManager.Get<GeneralSettings>().Language;
        }

        protected override bool UpdateSettings()
        {
            SettingsManager.Get<GeneralSettings>().Language = Language;
            // The new language takes effect in the reader immediately, in addition to being stored
            // in the settings.
            LanguageReader.Instance?.SetLanguage(Language);
            return true;
        }
    }
}
