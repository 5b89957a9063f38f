/*
 * A settings page that shows the product name, the software version and the build version; it has
 * nothing to restore or store.
 */
using System;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// Shows the name and the versions of the program; it has no settings to store.
    /// </summary>
    public class AboutPageViewModel : SettingsPageViewModel
    {
        public override Enum IconType => GeometryIconTypeEnum.Info;

        /// <summary>
        /// LanguageReader.Instance may be null, and the title is then null.
        /// </summary>
        public override string Title => LanguageReader.Instance?.GetString(StringIDEnum.Common_About);

        public override int SortIndex { get; set; }

        public string ProductName => ApplicationInfo.ProductName;

        public string LocalizedSoftwareVersion => LanguageReader.Instance?.GetString(StringIDEnum.Common_SoftwareVersion) + " " + ApplicationInfo.ProductVersion;

        public string LocalizedBuildVersion => LanguageReader.Instance?.GetString(StringIDEnum.Common_BuildVersion) + " " + ApplicationInfo.BuildVersion;

        protected override void RestoreSettings()
        {
        }

        /// <summary>
        /// Returns false because nothing is stored; the language page returns true after storing.
        /// </summary>
        protected override bool UpdateSettings() => false;
    }
}
