/*
 * Keeps the last and next service dates and a service contact, stored under one XML element as an
 * attribute and two child values. The next date never stays in the past: whenever it is today or
 * earlier it is replaced by one year from now, on every read of NextCalibrationDate, after Import
 * and before Save. Options is None, and Export ignores its options and writes everything as Save
 * does.
 */
using System;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.XmlTools;
using System.Xml;

namespace ZALNERO.Common.AudiometerCore.Calibration
{
    public class NoAutoUpdateCalibrationInformation : ICalibrationInformation
    {
        private DateTime nextCalibrationDate;

        public NoAutoUpdateCalibrationInformation()
        {
            CalibrationContact = "";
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

        public string XPath { get; }

        public ImportExportOption Options { get { return ImportExportOption.None; } }

        public void Import(System.Xml.XmlElement root, ImportExportOption values)
        {
            LastCalibrationDate = root.ReadValue("@CalibrationDate", LastCalibrationDate);
            // Load resets the date to DateTime's default, year 1, so a date that ReadValue leaves
            // at that default is replaced by the current time, as is any stored year before 2000.
            if (LastCalibrationDate.Year < 2000)
            {
                LastCalibrationDate = DateTime.Now;
            }
            nextCalibrationDate = root.ReadValue("NextCalibrationDate", nextCalibrationDate);
            CheckNextCalibrationDate();
            CalibrationContact = root.ReadValue("ServiceContactInformation", CalibrationContact);
        }

        public void Load(System.Xml.XmlElement root)
        {
            LastCalibrationDate = new DateTime();
            Import(root, ImportExportOption.All);
        }

        public void Save(System.Xml.XmlElement root)
        {
            CheckNextCalibrationDate();
            root.WriteAttribute("CalibrationDate", LastCalibrationDate);
            root.WriteValue("NextCalibrationDate", nextCalibrationDate);
            root.WriteValue("ServiceContactInformation", CalibrationContact);
        }

        public void Export(System.Xml.XmlElement root, ImportExportOption values)
        {
            Save(root);
        }

        private void CheckNextCalibrationDate()
        {
            // Compares dates only: a next date of today or of yesterday both become now plus one
            // year.
            if (nextCalibrationDate.Date <= DateTime.Today)
            {
                nextCalibrationDate = DateTime.Now.AddYears(1);
            }
        }
    }
}
