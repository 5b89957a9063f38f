/*
 * The calibration conditions the device keeps in its calibration block: tone and speech standard
 * as positions in the standards document's lists, and the calibration method as a level mode code.
 * Reading a block sets the conditions and reports them reloaded, so the audiometer standard selects
 * the device's standards.
 */
using System;
using System.Linq;
using System.Xml;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Communication.Structures;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace Seldavex.Hardware.TeslaHardware.Calibration.ValueHandlers
{
    internal class CalibrationConditionsHandler : ICalibrationConditions
    {
        /// <summary>
        /// These XPaths are relative to the document element; the speech path takes standards under
        /// any child element of SpeechStandards.
        /// </summary>
        private const string ToneStandardNames = "ToneStandards/ToneStandard/@Name";
        private const string SpeechStandardNames = "SpeechStandards/*/SpeechStandard/@Name";

        private readonly XmlDocument standardsDoc;
        private readonly LevelModeConverter levelModeConverter = new LevelModeConverter();

        /// <summary>
        /// Starts with an empty delegate, so Read can raise it without a null check when nobody
        /// subscribes.
        /// </summary>
        public event ReloadedDelegate SettingsReloaded = delegate { };

        public CalibrationConditionsHandler(XmlDocument standardsDoc)
        {
            this.standardsDoc = standardsDoc;
        }

        public string CurrentToneStandard { get; set; }

        public string CurrentSpeechStandard { get; set; }

        public LevelMode CalibrationMethod { get; set; }

        /// <summary>
        /// Not kept in the block: Read and Write leave it alone.
        /// </summary>
        public PreferredCalibrationLevel PreferredCalibrationLevel { get; set; }

        public void Read(TransducerCalibration calibration)
        {
            // A stored position outside the list gives null. For example, position 3 with two tone
            // standards leaves no current tone standard.
            CurrentToneStandard = GetNames(ToneStandardNames).ElementAtOrDefault(calibration.ToneStandard);
            CurrentSpeechStandard = GetNames(SpeechStandardNames).ElementAtOrDefault(calibration.SpeechStandard);
            CalibrationMethod = levelModeConverter[calibration.CalibrationMode];
            // Raised after all three values are set, so listeners see the whole new set.
            SettingsReloaded();
        }

        public void Write(ref TransducerCalibration calibration)
        {
            // IndexOf gives -1 for a name that is null or not in the list, and Math.Max turns that
            // into 0, the first standard's position.
            calibration.ToneStandard = (short)Math.Max(0, Array.IndexOf(GetNames(ToneStandardNames), CurrentToneStandard));
            calibration.SpeechStandard = (short)Math.Max(0, Array.IndexOf(GetNames(SpeechStandardNames), CurrentSpeechStandard));
            calibration.CalibrationMode = levelModeConverter[CalibrationMethod];
        }

        private string[] GetNames(string xPath)
        {
            // Queried anew on each call; the Value of an attribute node is the attribute's text.
            return standardsDoc.DocumentElement.SelectNodes(xPath).Cast<XmlNode>().Select(node => node.Value).ToArray();
        }
    }
}
