using System;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// Provides settings that control the default logger behavior.
    /// </summary>
    public class LoggerSettingsPageViewModel : SettingsPageViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerSettingsPageViewModel"/> class.
        /// </summary>
        /// <param name="settings">The settings to use to configure the logger.</param>
        /// <param name="settingsSavedAction">An action to perform when the settings are saved.</param>
        public LoggerSettingsPageViewModel(LoggerSettings settings, Action settingsSavedAction)
        {
            SettingsSavedAction = settingsSavedAction;
            Model = new LoggerSettings(settings);
        }

        /// <summary>
        /// Gets the page icon type.
        /// </summary>
        public override Enum IconType => GeometryIconTypeEnum.Debug;

        /// <summary>
        /// A variable representing the current sort order of the page.
        /// </summary>
        public override int SortIndex { get; set; }

        /// <summary>
        /// Gets the page title.
        /// </summary>
        public override string Title => "Logger Settings";

        /// <summary>
        /// Gets or sets the logger's effective threshold level.
        /// </summary>
        public ThresholdLevelEnum ThresholdLevel
        {
            get => Model.ThresholdLevel;
            set
            {
                if (Model.ThresholdLevel == value)
                {
                    return;
                }

                Model.ThresholdLevel = value;
                OnPropertyChanged(nameof(ThresholdLevel));

                IsModified = true;
            }
        }

        /// <summary>
        /// Gets the 3-in-1 wrapper for this page.
        /// </summary>
        private LoggerSettings Model { get; }

        /// <summary>
        /// Restores the settings.
        /// </summary>
        protected override void RestoreSettings()
        {
            SettingsManager.Get<LoggerSettings>().CopyPropertiesTo(this);
        }

        /// <summary>
        /// Updates the settings and applies the level to the program's log.
        /// </summary>
        /// <returns>True if the settings were successfully persisted; false otherwise.</returns>
        protected override bool UpdateSettings()
        {
            this.CopyPropertiesTo(SettingsManager.Get<LoggerSettings>());

            // The program's log takes the level from now on: Normal is the Info it starts with,
            // Medium adds the debug entries, Heavy all entries.
            MessageLogger.Instance.SetLevel(ThresholdLevelEnum.Heavy == ThresholdLevel ? LogLevel.Trace
                : ThresholdLevelEnum.Medium == ThresholdLevel ? LogLevel.Debug : LogLevel.Info);
            return true;
        }
    }
}
