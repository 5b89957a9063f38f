/*
 * Round-trips audiometer calibration values through XmlHelper's write, serialize, load and read
 * calls while the current culture uses a decimal comma and a dot group separator. Any number or
 * date that is formatted or parsed with the current culture would then come back wrong. The test
 * also checks that defaults are returned for an absent element, an absent attribute and an
 * unmatched path, and that a format string controls the written text.
 */
using System;
using System.Globalization;
using System.Xml;
using Xunit;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.XmlTools;

namespace DRATELIO.Tests
{
    public class ZalneroToolsTests
    {
        /// <summary>
        /// Writes the values as 002's calibration classes do (conditions, calibration information,
        /// a calibration level, the custom free-field root, the free-field layout) under a culture
        /// with a decimal comma, saves and reloads the document, and reads them back the same way.
        /// </summary>
        [Fact]
        public void CalibrationValuesSurviveWriteSaveAndRead()
        {
            var culture = CultureInfo.CurrentCulture;
            // InvariantCulture is read-only, so it is cloned before its separators are changed.
            // Swapping them makes "12,5" the local form of 12.5, which the "12.50" assert rules
            // out.
            var decimalComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            decimalComma.NumberFormat.NumberDecimalSeparator = ",";
            decimalComma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = decimalComma;
            // The finally block restores the thread's culture even when an assert fails, so later
            // tests do not run under the altered separators.
            try
            {
                // The non-zero seconds make any date write that drops seconds fail the equality
                // check after reload.
                var lastCalibration = new DateTime(2024, 3, 5, 14, 30, 15, DateTimeKind.Local);
                // Two flags are combined so the read must restore both bits, not only one of them.
                var layout = FreeFieldConfiguration.HearingIsBelievingEvoked | FreeFieldConfiguration.NoPinnae;
                XmlElement root = XmlHelper.CreateDocument("Audiometer").DocumentElement;
                XmlElement conditions = root.AutoGetElement("CalibrationConditions");
                XmlHelper.WriteValue(conditions, "ToneStandard", "ISO");
                XmlHelper.WriteValue(conditions, "CalibrationMethod", LevelMode.HL);
                XmlHelper.WriteAttribute(root, "CalibrationDate", lastCalibration);
                root.WriteValue("ReservedVUdB", 7);
                // The layout is written under an empty name and read back the same way from the
                // FreeField element.
                root.AutoGetElement("FreeField").WriteValue("", layout);

                XmlElement transducer = XmlHelper.AddElement(root, "Transducer");
                transducer.SetAttribute("Output", OutputTransducer.AirLeft.ToString());
                XmlElement calibration = XmlHelper.AddElement(XmlHelper.AutoGetElement(transducer, "Tone"), "CalibrationData");
                // The element starts as "0". The later "12.50" read of found["CalibrationLevel"],
                // which returns the first such child, shows that WriteValue updated this element
                // rather than adding a second one.
                XmlHelper.AddElement(calibration, "CalibrationLevel", "0");
                calibration.SetAttribute("SignalType", "Tone");
                XmlHelper.WriteAttribute(calibration, "Frequency", 1000);
                XmlHelper.WriteValue(calibration, "CalibrationLevel", 12.5, "0.00");

                // Serializing to UTF-8 bytes and reloading forces every later read to parse text
                // instead of reusing in-memory nodes.
                root = XmlHelper.Load(System.Text.Encoding.UTF8.GetBytes(root.OwnerDocument.OuterXml)).DocumentElement;

                conditions = XmlHelper.SelectSingleNode(root, "CalibrationConditions");
                Assert.Equal("ISO", XmlHelper.ReadValue(conditions, "ToneStandard", "ANSI"));
                // SpeechStandard was never written, so the supplied default comes back.
                Assert.Equal("ANSI", XmlHelper.ReadValue(conditions, "SpeechStandard", "ANSI"));
                Assert.Equal(LevelMode.HL, XmlHelper.ReadValue(conditions, "CalibrationMethod", LevelMode.SPL));
                Assert.Equal(lastCalibration, XmlHelper.ReadValue(root, "@CalibrationDate", DateTime.MinValue));
                // The value was written as the int 7 and is read as a double, so the text must
                // parse under either type.
                Assert.Equal(7.0, root.ReadValue("ReservedVUdB", 9.0));
                Assert.Equal(layout, XmlHelper.SelectSingleNode(root, "FreeField").ReadValue("", FreeFieldConfiguration.Dual_90));

                // The Output value was stored with ToString, so the path matches the enum name.
                // The attribute written from the int 1000 must compare equal to the string '1000'.
                XmlElement found = XmlHelper.SelectSingleNode(root, "Transducer[@Output='AirLeft']/Tone/CalibrationData[@SignalType='Tone'][@Frequency='1000']");
                Assert.Equal("12.50", found["CalibrationLevel"].InnerText);
                Assert.Equal(12.5, XmlHelper.ReadValue(found, "CalibrationLevel", double.NaN));
                Assert.Equal(1000, XmlHelper.ReadAttribute(found, "Frequency", 0));
                Assert.Equal("", XmlHelper.ReadAttribute(XmlHelper.SelectSingleNode(root, "Transducer"), "Serial", ""));
                // No Transducer has Output 'Bone', so the lookup finds nothing and the test
                // expects the NaN default instead of an exception.
                Assert.True(double.IsNaN(XmlHelper.ReadValue(XmlHelper.SelectSingleNode(root, "Transducer[@Output='Bone']"), "CalibrationLevel", double.NaN)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
