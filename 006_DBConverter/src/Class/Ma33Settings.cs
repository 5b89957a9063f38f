/*
 * Reads, once per process, which pure tone frequencies are enabled in a device settings text file
 * under the common application data folder. The static constructor loads the file lines and looks
 * at eleven consecutive lines starting at index 133. For every line whose trimmed text is "1" it
 * adds the matching frequency from the fixed list. The international file is preferred over the
 * German one, and when neither exists PtaFrequencies is empty.
 */
namespace DBConverter.Class {

    using DRATELIO.SybeNo.Class;
    using DRATELIO.SybeNo.Enums;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    public static class Ma33Settings {

        // -------------------------- MEMBERS --------------------------

        private const int OffsetToTestType = 133;

        static Ma33Settings() {
            PureToneFrequencies = new[]
            {
                    125,
                    250,
                    500,
                    750,
                    1000,
                    1500,
                    2000,
                    3000,
                    4000,
                    6000,
                    8000
            };

            var fileLines = GetFileLines();
            var frequencies = new List<int>();
            // Index 133 maps to 125 Hz, index 135 to 500 Hz and index 143 to 8000 Hz; lines past
            // the end of a short file read as null and are skipped.
            for (var index = OffsetToTestType; index < OffsetToTestType + PureToneFrequencies.Count; index++) {
                if (fileLines.ElementAtOrDefault(index)?.Trim() == "1") {
                    frequencies.Add(PureToneFrequencies[index - OffsetToTestType]);
                }
            }
            PtaFrequencies = frequencies;
        }

        // -------------------------- PROPERTIES --------------------------

        private static string Ma33SettingsPath {
            get {
                var commonApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                return Path.Combine(commonApplicationDataPath, "DRATELIO", "MA33");
            }
        }
        
        private static string GermanSettingsFilePath {
            get {
                return Path.Combine(Ma33SettingsPath, "ma33einst.aud");
            }
        }

        private static string InternationalSettingsFilePath {
            get {
                return Path.Combine(Ma33SettingsPath, "ma33ieinst.aud");
            }
        }


        private static bool GermanSettingsFileExist => File.Exists(GermanSettingsFilePath);
        private static bool InternationalSettingsFileExist => File.Exists(InternationalSettingsFilePath);
        
        private static IList<int> PureToneFrequencies { get; }
        
        public static IReadOnlyList<int> PtaFrequencies { get; }

        // -------------------------- PRIVATE METHODS --------------------------
        private static string[] GetFileLines() {
            try {
                if (InternationalSettingsFileExist) {
                    return File.ReadAllLines(InternationalSettingsFilePath);
                }

                if (GermanSettingsFileExist) {
                    return File.ReadAllLines(GermanSettingsFilePath);
                }

                return Array.Empty<string>();
            } catch (Exception e) {
                // The exception is printed and then rethrown; because this runs from the static
                // constructor, it surfaces as a TypeInitializationException on first use of the
                // class.
                System.Console.WriteLine(e);
                throw;
            }
        }
    }
}
