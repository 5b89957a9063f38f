/*
 * Holds the tone and speech calibration standards, the calibration method and the preferred
 * calibration level, and moves them between XML and these properties. Load sets fixed defaults,
 * then pulls any matching values out of the local settings' Audiometer element, then lets values
 * under the given root override them through Import. Save writes the values back through Export.
 * If Load pulled values out of the local settings, Save also saves those settings so the removal
 * is stored. Import raises SettingsReloaded after every read so listeners see the new values.
 */
using System.Xml;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class CalibrationConditions : ICalibrationNode, ICalibrationConditions
    {
        private readonly ILocalSettings localSettings;
        /// <summary>
        /// Set once LoadOldSettings finds an Audiometer element. It tells Save that elements were
        /// removed from the local settings, so those settings must be saved too.
        /// </summary>
        private bool changedOldSettings;

        /// <summary>
        /// Starts with an empty handler, so Import can raise the event without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event ReloadedDelegate SettingsReloaded = delegate { };

        public CalibrationConditions(ILocalSettings localSettings)
        {
            this.localSettings = localSettings;
            XPath = "Audiometer/CalibrationConditions";
        }

        public string CurrentToneStandard { get; set; }

        public string CurrentSpeechStandard { get; set; }

        public LevelMode CalibrationMethod { get; set; }

        public string XPath { get; private set; }

        public ImportExportOption Options
        {
            get { return ImportExportOption.None; }
        }

        public PreferredCalibrationLevel PreferredCalibrationLevel { get; set; }

        public void Import(XmlElement root, ImportExportOption values)
        { 
            CurrentToneStandard = XmlHelper.ReadValue(root, "ToneStandard", CurrentToneStandard);
            CurrentSpeechStandard = XmlHelper.ReadValue(root, "SpeechStandard", CurrentSpeechStandard);
            CalibrationMethod = XmlHelper.ReadValue(root, "CalibrationMethod", CalibrationMethod);
            PreferredCalibrationLevel = XmlHelper.ReadValue(root, "PreferredCalibrationLevel", PreferredCalibrationLevel);

            SettingsReloaded();
        }

        public void Load(XmlElement root)
        {
            CurrentToneStandard = "ANSI";
            CurrentSpeechStandard = "ANSI";
            CalibrationMethod = LevelMode.SoundPressureLevel;
            PreferredCalibrationLevel = PreferredCalibrationLevel.Hearing_Level;
            // Must run before Import: values found in the local settings become the defaults, so
            // an entry present under root still wins. PreferredCalibrationLevel is not read here
            // and keeps its fixed default unless root holds it.
            LoadOldSettings();

            Import(root, ImportExportOption.Default);
        }

        public void Save(XmlElement root)
        {
            Export(root, ImportExportOption.Default);

            if (changedOldSettings && localSettings != null)
                localSettings.Save();
        }

        public void Export(XmlElement root, ImportExportOption values)
        {
            // Writes nothing unless the Local bit is set in values.
            if (!BitHelper.AnyBitsSet(values, ImportExportOption.Local))
                return;

            XmlHelper.WriteValue(root, "ToneStandard", CurrentToneStandard);
            XmlHelper.WriteValue(root, "SpeechStandard", CurrentSpeechStandard);
            XmlHelper.WriteValue(root, "CalibrationMethod", CalibrationMethod);
            XmlHelper.WriteValue(root, "PreferredCalibrationLevel", PreferredCalibrationLevel);
        }

        private void LoadOldSettings()
        {
            if (localSettings == null || localSettings.Root == null)
                return;

            XmlElement audiometer = XmlHelper.SelectSingleNode(localSettings.Root, "Audiometer");
            if (audiometer == null)
                return;

            changedOldSettings = true;
            CurrentToneStandard = ReadAndDelete(audiometer, "ToneStandard", CurrentToneStandard);
            CurrentSpeechStandard = ReadAndDelete(audiometer, "SpeechStandard", CurrentSpeechStandard);
            CalibrationMethod = ReadAndDelete(audiometer, "CalibrationMethod", CalibrationMethod);
        }

        /// <summary>
        /// Removes the found element from its parent before reading it, so each value is taken from
        /// the local settings only once. When the element or its parent is missing, defaultValue is
        /// returned and nothing is changed.
        /// </summary>
        private static T ReadAndDelete<T>(XmlElement root, string xpath, T defaultValue)
        {
            XmlElement element = XmlHelper.SelectSingleNode(root, xpath);
            if (element == null || element.ParentNode == null)
                return defaultValue;

            element.ParentNode.RemoveChild(element);
            return XmlHelper.ReadValue(element, null, defaultValue);
        }
    }
}
