/*
 * Checks the Paris interface types. The tests cover the regional factory settings, an XML round
 * trip of those settings, and the rules by which a newer tone point replaces a stored one. They
 * also cover reading a product from a device reply packet and reading product XML that holds
 * values these enums do not name. Further tests check how a session clone copies its lists and how
 * audiometry test types are classified. Two helpers feed the tests: TonePoint builds points that
 * differ only in test type, transducer and level, and ReadParameter pulls the first parameter back
 * out of a reply packet's bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Dratelio.Common.Communication;
using Dratelio.Paris;
using Dratelio.Paris.InterfaceTypes;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part025Tests
    {
        [Fact]
        public void RegionalFactorySettingsFillEverySection()
        {
            // Germany and Japan are compared because their factory values differ in level unit,
            // default speech test and calibration reminder, so one pair covers several regional
            // branches.
            var germany = new Dratelio.Paris.InterfaceTypes.Settings(Region.Germany);
            var japan = new Dratelio.Paris.InterfaceTypes.Settings(Region.Japan);

            Assert.Equal(AudiometryLevelUnit.SPL, germany.Speech.LevelUnit.Value);
            Assert.Equal(DefaultSpeechTest.Freiburger, germany.Speech.DefaultSpeechTest.Value);
            Assert.Equal(AudiometryLevelUnit.HL, japan.Speech.LevelUnit.Value);
            Assert.Equal(40, japan.Speech.SpeechDefaultLevel);
            Assert.True(germany.Service.ShowCalibrationReminder);
            Assert.False(japan.Service.ShowCalibrationReminder);
            Assert.Equal("de", germany.Basic.Language);
            Assert.Equal(PtaCalculationMethod.Standard, japan.Tone.PtaCalculationMethod.Value);
            // For Germany the second air-conduction frequency of the pure-tone average is expected
            // to be 1000 Hz.
            Assert.Equal(1000, germany.Tone.PtaAcFrequency2);

            // The monitor model reads its levels from the factory settings.
            Assert.Equal(germany.Tone.MonitorLevelNoise, new MonitorModel().NoiseLevelInTone);
        }

        [Fact]
        public void SettingsSurviveXmlSerialization()
        {
            // The serializer is built for the exact Settings type, and the same instance both
            // writes and reads, so the check covers only what XmlSerializer itself carries across.
            var serializer = new XmlSerializer(typeof(Dratelio.Paris.InterfaceTypes.Settings));
            var writer = new StringWriter();
            // The USA settings are written to text, and only that text is parsed back. Any value
            // not written as XML would come back with the default it gets from deserialization,
            // not the USA factory value.
            serializer.Serialize(writer, new Dratelio.Paris.InterfaceTypes.Settings(Region.USA));

            var read = (Dratelio.Paris.InterfaceTypes.Settings)serializer.Deserialize(new StringReader(writer.ToString()));

            // USA settings are expected to round-trip a month/day/year date format, a table speech
            // display and narrow-band noise.
            Assert.Equal(DateFormat.Date_MM_SLASH_dd_SLASH_yyyy, read.Basic.DateFormat.Value);
            Assert.Equal(SpeechAudiometryDisplayMode.Table, read.Speech.DisplayMode.Value);
            Assert.Equal(ToneNoiseType.NarrowBand, read.Tone.NoiseType.Value);
        }

        [Fact]
        public void NewerTonePointReplacesStoredOneOfTheSameTest()
        {
            var session = new Session();
            // The stored point is HL on Phone at 40; the candidates below differ from it in one
            // thing at a time.
            session.ToneAudiometryMeasurementPoints.Add(TonePoint(ToneTestType.HL, Transducer.Phone, 40));

            var stored = session.ToneAudiometryMeasurementPoints[0];
            // A point with the same test type, transducer, frequency, ear and signal replaces the
            // stored one even though its level (35) differs.
            Assert.True(TonePoint(ToneTestType.HL, Transducer.Phone, 35).ShouldReplace(stored, AudiometryTestType.Tone));
            // An MCL point does not replace an HL point, even at the same frequency and ear, so
            // the test type is part of what makes two points the same test.
            Assert.False(TonePoint(ToneTestType.MCL, Transducer.Phone, 35).ShouldReplace(stored, AudiometryTestType.Tone));
            // A speech point never replaces a tone point when the comparison is made for a tone
            // test.
            Assert.False(new SpeechAudiometryMeasurementPoint().ShouldReplace(stored, AudiometryTestType.Tone));
            // Adding one tone point is enough for the session to stop counting as empty.
            Assert.False(session.IsEmpty);
        }

        [Theory]
        [InlineData(ToneTestType.HL, false)]
        [InlineData(ToneTestType.UCL, true)]
        public void OnlyHearingLevelPointsAreKeptApartByTransducer(ToneTestType testType, bool replaces)
        {
            var stored = TonePoint(testType, Transducer.Phone, 40);

            // The stored point is on Phone and the candidate on Insert. For HL the two are kept
            // apart (no replace), while for UCL the transducer is ignored and the Insert point
            // replaces the Phone one.
            Assert.Equal(replaces, TonePoint(testType, Transducer.Insert, 40).ShouldReplace(stored, AudiometryTestType.Tone));
        }

        [Fact]
        public void FeatureStatusComesFromTheProductTheDeviceReported()
        {
            var reported = new Product { HighFrequency = FeatureStatus.Enabled, PcConnection = FeatureStatus.Disabled, Region = Region.Germany };
            // The product is packed as the only parameter of a "ProductChanged" reply, so
            // ReadParameter can take it back as the first child of the packet's root.
            var packet = AppLibPacket.CreateReply("ProductChanged", Guid.NewGuid(), new object[] { reported });

            var product = ReadParameter<Product>(packet);

            Assert.Equal(Region.Germany, product.Region.Value);
            Assert.Equal(FeatureStatus.Enabled, product.GetFeatureStatus(Feature.HighFrequency));
            Assert.True(product.HighFrequency.IsLicensed());
            Assert.Equal(FeatureStatus.Disabled, product.GetFeatureStatus(Feature.PcConnection));
            Assert.False(product.GetFeatureStatus(Feature.PcConnection).IsLicensed());
            // ExtendedSpecialTests is not set on the reported product. It still reads as
            // Upgradable, and Upgradable does not count as licensed.
            Assert.Equal(FeatureStatus.Upgradable, product.GetFeatureStatus(Feature.ExtendedSpecialTests));
            Assert.False(product.GetFeatureStatus(Feature.ExtendedSpecialTests).IsLicensed());
        }

        [Fact]
        public void ValuesFromANewerDeviceDoNotBreakReading()
        {
            // The XML holds a region name and a HighFrequency number of 7, and the test expects
            // reading to go on with them rather than throw.
            const string xml = "<Product><Region>Brazil</Region><MarketingName>MA52</MarketingName><HighFrequency>7</HighFrequency></Product>";

            var product = (Product)new XmlSerializer(typeof(Product)).Deserialize(new StringReader(xml));

            // The region name in the XML comes back as the default Region value.
            Assert.Equal(default(Region), product.Region.Value);
            Assert.Equal(MarketingName.MA52, product.MarketingName.Value);
            // The raw number 7 is kept as a FeatureStatus cast. IsLicensed is false for it, so a
            // status from a newer device is never taken as a licence.
            Assert.Equal((FeatureStatus)7, product.GetFeatureStatus(Feature.HighFrequency));
            Assert.False(product.HighFrequency.IsLicensed());
        }

        [Fact]
        public void CloneCopiesTheListsOfASession()
        {
            var session = new Session();
            session.ToneAudiometryMeasurementPoints.Add(TonePoint(ToneTestType.HL, Transducer.Phone, 40));

            var clone = session.Clone();

            // The clone gets its own list and its own point objects, so changing a point in the
            // clone leaves the original session untouched.
            Assert.NotSame(session.ToneAudiometryMeasurementPoints, clone.ToneAudiometryMeasurementPoints);
            Assert.NotSame(session.ToneAudiometryMeasurementPoints[0], clone.ToneAudiometryMeasurementPoints[0]);
            Assert.Equal(40, clone.ToneAudiometryMeasurementPoints[0].Level);
        }

        [Fact]
        public void UnknownTestTypeIsNeitherToneNorSpeechBased()
        {
            // 99 is cast to the enum without being one of its named members. Both IsToneBased and
            // IsSpeechBased must answer false for it rather than throw.
            var unknown = (AudiometryTestType)99;

            Assert.False(unknown.IsToneBased());
            Assert.False(unknown.IsSpeechBased());
            Assert.True(AudiometryTestType.Mlb.IsToneBased());
            Assert.True(AudiometryTestType.QuickSin.IsSpeechBased());
        }

        /// <summary>
        /// Frequency is fixed at 1000, the ear at Left and the signal at Tone, so two points built
        /// here differ only in test type, transducer and level.
        /// </summary>
        private static ToneAudiometryMeasurementPoint TonePoint(ToneTestType testType, Transducer transducer, int level)
        {
            return new ToneAudiometryMeasurementPoint
            {
                ToneTestType = testType,
                Frequency = 1000,
                EarSide = EarSide.Left,
                Transducer = transducer,
                Level = level,
                Signal = Signal.Tone
            };
        }

        private static T ReadParameter<T>(byte[] packet)
        {
            var document = new XmlDocument();
            // Encoding.UTF8.GetString keeps a leading byte-order mark as the character U+FEFF. It
            // is trimmed so that the text handed to LoadXml starts with the XML itself.
            document.LoadXml(Encoding.UTF8.GetString(packet).TrimStart('\uFEFF'));
            // The first child of the root element is read as T, so the packet must put its
            // parameter as the first node under the root.
            using (var reader = new XmlNodeReader(document.DocumentElement.FirstChild))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
