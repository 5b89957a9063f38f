/*
 * Round-trips settings through the settings managers, using unique temporary folders. A merged
 * manager over a user type and a module type is first read for defaults, then changed and saved
 * one type at a time. It is then rebuilt from the same folders to check that the saved values come
 * back. A single manager is pointed at a malformed settings.xml to check that it falls back to
 * defaults or, with its extra arguments, throws.
 */
using System;
using System.IO;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using Xunit;

namespace DRATELIO.Tests
{
    /// <summary>
    /// Zoom defaults to 100, the value the tests expect before anything is saved.
    /// </summary>
    public class Part020UserSettings : IMigratable
    {
        public int Zoom { get; set; } = 100;
        public void Migrate() { }
    }

    public class Part020ReportSettings
    {
        public string Facility { get; set; } = "none";
    }

    /// <summary>
    /// Holds the report settings as a property, while the test asks the manager for
    /// Part020ReportSettings directly by its own type.
    /// </summary>
    public class Part020ModuleSettings : IMigratable
    {
        public Part020ReportSettings Report { get; set; } = new Part020ReportSettings();
        public void Migrate() { }
    }

    public class Part020Tests
    {
        // An absolute folder name replaces the ProgramData/AppData part of the settings path.
        private static string NewDir() => Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", Guid.NewGuid().ToString("N"));

        [Fact]
        public void SettingsAreSavedToXmlAndLoadedBack()
        {
            string userDir = NewDir(), moduleDir = NewDir();
            ISettingsManager manager = new MergedSettingsManager<Part020UserSettings, Part020ModuleSettings>(userDir, moduleDir);

            Assert.Equal(100, manager.Get<Part020UserSettings>().Zoom);
            Assert.Equal("none", manager.Get<Part020ReportSettings>().Facility);
            // Only building the manager is expected to write the module's settings.xml, filled
            // with defaults.
            Assert.True(File.Exists(Path.Combine(moduleDir, "settings.xml")));

            manager.Get<Part020UserSettings>().Zoom = 150;
            manager.Get<Part020ReportSettings>().Facility = "Clinic";
            // Each type is saved by its own call, and the reload below expects both changes to
            // have been kept.
            manager.Save<Part020UserSettings>();
            manager.Save<Part020ReportSettings>();

            ISettingsManager reloaded = new MergedSettingsManager<Part020UserSettings, Part020ModuleSettings>(userDir, moduleDir);
            Assert.Equal(150, reloaded.Get<Part020UserSettings>().Zoom);
            Assert.Equal("Clinic", reloaded.Get<Part020ReportSettings>().Facility);
        }

        [Fact]
        public void UnreadableSettingsFileGivesDefaultsOrThrows()
        {
            var dir = NewDir();
            Directory.CreateDirectory(dir);
            // The content is not well-formed XML, so any read of this file has to fail.
            File.WriteAllText(Path.Combine(dir, "settings.xml"), "<broken");

            Assert.Equal(100, new SingleSettingsManager<Part020UserSettings>(dir, true).Get<Part020UserSettings>().Zoom);
            // The extra arguments switch the same failed read from defaulting to throwing, and
            // ThrowsAny also accepts types derived from InvalidOperationException.
            Assert.ThrowsAny<InvalidOperationException>(() => new SingleSettingsManager<Part020UserSettings>(dir, true, null, true));
        }
    }
}
