/*
 * Saves impedance, tone audiometry and OAE records to bytes and reads them back through
 * TestDataFactory, checking the fields and the summary values taken from them. It also checks that
 * unreadable XML gives no record at all.
 */
using System;
using System.Linq;
using System.Text;
using DRATELIO.Data.TestDataLib.Audiometry;
using DRATELIO.Data.TestDataLib.Class;
using DRATELIO.Data.TestDataLib.Device;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Impedance.Measurements;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Data.TestDataLib.Oae;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part032Tests
    {
        /// <summary>
        /// The creation time has no fractional seconds, so it can be compared exactly after the
        /// round trip.
        /// </summary>
        private static readonly DateTime Created = new DateTime(2019, 5, 6, 7, 8, 9);

        /// <summary>
        /// The record goes out through ToBytes and comes back through GetFromBytes, with no logger
        /// passed.
        /// </summary>
        private static ITestData RoundTrip(ITestData testData) => TestDataFactory.GetFromBytes(testData.ToBytes());

        [Fact]
        public void RecordsOfEachKindReadBackWithTheSameValues()
        {
            // The name callback returns imp, and that name is expected back on the record read in.
            var impedance = new TestDataBuilder<IImpedanceMeasurements>(t => "imp").CreateNewTestData(Created)
                .AddDeviceInformation(new DeviceInformation { Id = DeviceEnum.EroScan, SerialNumber = "MA-1" })
                .AddTympanogramItems(new[] { new Tympanogram { EarSide = EarSide.Left, Compliance = 0.7, Status = MeasurementStatus.Fail } })
                .AddReflexItems(new[] { new Reflex { EarSide = EarSide.Right, Mode = ReflexMode.CONTRA, Frequency = 1000 } })
                .TestData;
            var audiometry = new TestDataBuilder<IAudiometryMeasurements>(t => "aud").CreateNewTestData(Created)
                .AddToneAudiometryItems(new[] { new Tone { EarSide = EarSide.Right, ThresholdMethod = ThresholdMethodEnum.Manual,
                    Thresholds = new[] { new Threshold { Frequency = 2000, Intensity = 35, Status = ToneAudiometryStatus.Heard } } } })
                .TestData;
            var oae = new TestDataBuilder<IOaeMeasurements>(t => "oae").CreateNewTestData(Created)
                .AddOaeItems(new[] { new OtoacousticEmission { EarSide = EarSide.Left, Type = OaeSimpleType.DP, ProtocolType = OaeProtocolType.DP_2_0 } })
                .TestData;

            var readImpedance = RoundTrip(impedance);
            var measurements = readImpedance.Get<IImpedanceMeasurements>();
            Assert.Equal(("imp", "MA-1", Created), (readImpedance.Name, readImpedance.DeviceInformation.SerialNumber, measurements.CreateDate));
            // The record's ear side and tympanometry status come from the tympanogram, and its
            // reflex mode from the reflex.
            Assert.Equal((EarSide.Left, MeasurementStatus.Fail, ReflexMode.CONTRA), (measurements.EarSide, measurements.TympanometryStatus.Value, measurements.ReflexMode));
            Assert.Equal(0.7, measurements.Tympanograms.Single().Compliance);
            // A record of one kind answers null when asked for another kind of measurements.
            Assert.Null(readImpedance.Get<IAudiometryMeasurements>());

            var threshold = RoundTrip(audiometry).Get<IAudiometryMeasurements>().ToneAudiometries.Single().Thresholds.Single();
            Assert.Equal((2000, 35, ToneAudiometryStatus.Heard), (threshold.Frequency, threshold.Intensity.Value, threshold.Status));
            var emission = RoundTrip(oae).Get<IOaeMeasurements>().OtoacousticEmissions.Single();
            // The OAE record is written with DP_2_0 and is read back as DP2s.
            Assert.Equal((EarSide.Left, OaeProtocolType.DP2s), (emission.EarSide, emission.ProtocolType));
        }

        [Fact]
        public void UnreadableXmlWithoutLoggerGivesNoRecord()
        {
            // The XML is cut off; without a logger, GetFromBytes returns null rather than
            // throwing.
            Assert.Null(TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes("<TestData MeasurementType=\"OaeMeasurements\"><broken")));
        }
    }
}
