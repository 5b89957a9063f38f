/*
 * Keeps the last and next calibration dates and the service contact, read from and written to XML.
 * Reading NextCalibrationDate, importing and saving all pass through CheckNextCalibrationDate.
 * That check moves a next date that is today or earlier to one year from now, so even the getter
 * can change the stored value. When autoUpdateDate is set, every Save and Export stamps the last
 * calibration date with the current time.
 */
using System;
using System.Xml;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.XmlTools;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class CalibrationInformation : ICalibrationInformation, ICalibrationNode
    {
        private readonly bool autoUpdateDate;
        /// <summary>
        /// Import and Save use this field directly and then run the check. Everywhere else it is
        /// read through the property, so the roll-forward always applies.
        /// </summary>
        private DateTime nextCalibrationDate;

        public CalibrationInformation(bool autoUpdateDate)
        {
            this.autoUpdateDate = autoUpdateDate;
            CalibrationContact = string.Empty;
	        XPath = "Audiometer/CalibrationInfo";
        }

        public DateTime LastCalibrationDate { get; set; }

        public DateTime NextCalibrationDate
        {
            get
            {
                CheckNextCalibrationDate();
                return nextCalibrationDate;
            }
            set { nextCalibrationDate = value; }
        }

        public string CalibrationContact { get; set; }

        public string XPath { get; set; }

        public ImportExportOption Options
        {
            get { return ImportExportOption.None; }
        }

        public void Import(XmlElement root, ImportExportOption values)
        {
            LastCalibrationDate = XmlHelper.ReadValue(root, "@CalibrationDate", LastCalibrationDate);

            // A missing or early date falls back to now. Load first resets the date to DateTime's
            // default of year 1, so an absent attribute always lands here.
            if (LastCalibrationDate.Year < 2000)
                LastCalibrationDate = DateTime.Now;

            nextCalibrationDate = XmlHelper.ReadValue(root, "NextCalibrationDate", nextCalibrationDate);
            CheckNextCalibrationDate();

            CalibrationContact = XmlHelper.ReadValue(root, "ServiceContactInformation", CalibrationContact);
        }

        public void Load(XmlElement root)
        {
            LastCalibrationDate = new DateTime();
            Import(root, ImportExportOption.Default);
        }

        public void Save(XmlElement root)
        {
            if (autoUpdateDate)
                UpdateCalibrationDate();

            CheckNextCalibrationDate();

            XmlHelper.WriteAttribute(root, "CalibrationDate", LastCalibrationDate);
            XmlHelper.WriteValue(root, "NextCalibrationDate", nextCalibrationDate);
            XmlHelper.WriteValue(root, "ServiceContactInformation", CalibrationContact);
        }

        /// <summary>
        /// Ignores values and writes everything, stamping the date just as Save does.
        /// </summary>
        public void Export(XmlElement root, ImportExportOption values)
        {
            Save(root);
        }

        public void UpdateCalibrationDate()
        {
            LastCalibrationDate = DateTime.Now;
        }

        private void CheckNextCalibrationDate()
        {
            // Compares dates only, so a next date due later today is already replaced.
            if (nextCalibrationDate.Date <= DateTime.Today)
                nextCalibrationDate = DateTime.Now.AddYears(1);
        }
    }
}
