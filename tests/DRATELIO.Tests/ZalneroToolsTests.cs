using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Xunit;
using ZALNERO.Common.CommonTools.CeTools;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.CommonTools.InterfaceTools;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.StandardCommunication;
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
            var decimalComma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            decimalComma.NumberFormat.NumberDecimalSeparator = ",";
            decimalComma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = decimalComma;
            try
            {
                var lastCalibration = new DateTime(2024, 3, 5, 14, 30, 15, DateTimeKind.Local);
                var layout = FreeFieldConfiguration.HearingIsBelievingEvoked | FreeFieldConfiguration.NoPinnae;
                XmlElement root = XmlHelper.CreateDocument("Audiometer").DocumentElement;
                XmlElement conditions = root.AutoGetElement("CalibrationConditions");
                XmlHelper.WriteValue(conditions, "ToneStandard", "ISO");
                XmlHelper.WriteValue(conditions, "CalibrationMethod", LevelMode.HL);
                XmlHelper.WriteAttribute(root, "CalibrationDate", lastCalibration);
                root.WriteValue("ReservedVUdB", 7);
                root.AutoGetElement("FreeField").WriteValue("", layout);

                XmlElement transducer = XmlHelper.AddElement(root, "Transducer");
                transducer.SetAttribute("Output", OutputTransducer.AirLeft.ToString());
                XmlElement calibration = XmlHelper.AddElement(XmlHelper.AutoGetElement(transducer, "Tone"), "CalibrationData");
                XmlHelper.AddElement(calibration, "CalibrationLevel", "0");
                calibration.SetAttribute("SignalType", "Tone");
                XmlHelper.WriteAttribute(calibration, "Frequency", 1000);
                XmlHelper.WriteValue(calibration, "CalibrationLevel", 12.5, "0.00");

                root = XmlHelper.Load(System.Text.Encoding.UTF8.GetBytes(root.OwnerDocument.OuterXml)).DocumentElement;

                conditions = XmlHelper.SelectSingleNode(root, "CalibrationConditions");
                Assert.Equal("ISO", XmlHelper.ReadValue(conditions, "ToneStandard", "ANSI"));
                Assert.Equal("ANSI", XmlHelper.ReadValue(conditions, "SpeechStandard", "ANSI"));
                Assert.Equal(LevelMode.HL, XmlHelper.ReadValue(conditions, "CalibrationMethod", LevelMode.SPL));
                Assert.Equal(lastCalibration, XmlHelper.ReadValue(root, "@CalibrationDate", DateTime.MinValue));
                Assert.Equal(7.0, root.ReadValue("ReservedVUdB", 9.0));
                Assert.Equal(layout, XmlHelper.SelectSingleNode(root, "FreeField").ReadValue("", FreeFieldConfiguration.Dual_90));

                XmlElement found = XmlHelper.SelectSingleNode(root, "Transducer[@Output='AirLeft']/Tone/CalibrationData[@SignalType='Tone'][@Frequency='1000']");
                Assert.Equal("12.50", found["CalibrationLevel"].InnerText);
                Assert.Equal(12.5, XmlHelper.ReadValue(found, "CalibrationLevel", double.NaN));
                Assert.Equal(1000, XmlHelper.ReadAttribute(found, "Frequency", 0));
                Assert.Equal("", XmlHelper.ReadAttribute(XmlHelper.SelectSingleNode(root, "Transducer"), "Serial", ""));
                Assert.True(double.IsNaN(XmlHelper.ReadValue(XmlHelper.SelectSingleNode(root, "Transducer[@Output='Bone']"), "CalibrationLevel", double.NaN)));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// 028's calibration export: the device block is written as hex and read back byte for
        /// byte; importing a custom standard over a loaded one replaces its content.
        /// </summary>
        [Fact]
        public void BinaryBlockAndCopiedElementsReplaceTheirTargets()
        {
            var block = new byte[] { 0x00, 0x01, 0x7F, 0x80, 0xFF };
            XmlDocument export = XmlHelper.CreateDocument("TeslaCalibration");
            XmlHelper.WriteValue(export.DocumentElement, "CalibrationData", block);
            XmlDocument imported = XmlHelper.Load(System.Text.Encoding.UTF8.GetBytes(export.OuterXml));
            Assert.Equal(block, XmlHelper.SelectSingleNode(imported.DocumentElement, "CalibrationData").ToHexBinary());

            XmlElement loaded = XmlHelper.CreateDocument("CustomFreeField").DocumentElement;
            loaded.AutoGetElement("Transducer/Tone").AddElement("CalibrationData", "old");
            XmlElement source = XmlHelper.CreateDocument("CustomFreeField").DocumentElement;
            source.AutoGetElement("Transducer/Tone").AddElement("CalibrationData", "new");

            XmlHelper.SelectSingleNode(source, "Transducer").Copy(loaded.AutoGetElement("Transducer"));

            Assert.Equal(new[] { "new" }, XmlHelper.SelectNodes(loaded, "Transducer/Tone/CalibrationData").Cast<XmlNode>().Select(node => node.InnerText));
        }

        private enum Source { None, PureTone, Warble, Noise, PureToneAlias = PureTone }

        private enum Target { None, Tone, Warble, Noise }

        private sealed class SourceConverter : SingleConverter<Source, Target>
        {
            public SourceConverter()
            {
                Add(Source.PureTone, Target.Tone);
                Add(Source.Noise, Target.Warble);
                AddSameNameValues();
                DefaultT2 = Target.None;
            }
        }

        [Fact]
        public void ConvertersKeepExplicitPairsAndMatchEnumsBothWays()
        {
            var single = new SourceConverter();
            Assert.Equal(Target.Tone, single[Source.PureTone]);
            Assert.Equal(Target.Warble, single[Source.Noise]);
            Assert.Equal(Target.Warble, single[Source.Warble]);
            Assert.Equal(Target.None, single[(Source)42]);

            var dual = DualConverter<Source, Target>.AutoCreateFromEnumValues();
            Assert.Equal(Target.Tone, dual[Source.PureTone]);
            Assert.Equal(Source.Noise, dual[Target.Noise]);

            var extendedRange = new SingleConverter<string, int>(new[] { "Manual", "On" }, new[] { 1, 2 }) { DefaultT2 = 1 };
            Assert.Equal(2, extendedRange["On"]);
            Assert.Equal(1, extendedRange[""]);
        }

        /// <summary>
        /// The standard's supported signals start from every enum value, names sharing a value
        /// included; removing a signal must make it unsupported under every name.
        /// </summary>
        [Fact]
        public void SortedListRemovesAValueUnderAllItsNames()
        {
            var signals = new SimpleSortedList<Source>(EnumImplementation.GetValues<Source>().OrderByDescending(value => value));

            Assert.True(signals.Remove(Source.PureTone));

            Assert.False(signals.Contains(Source.PureToneAlias));
            Assert.Equal(new[] { Source.None, Source.Warble, Source.Noise }, signals);
        }

        [Fact]
        public void DictionaryAnswersDefaultsAndKeepsThemOnlyWhenAsked()
        {
            var inputCalibrations = new SimpleDictionary<int, double>();
            Assert.Equal(0.0, inputCalibrations[3]);
            Assert.Equal(0, inputCalibrations.Count);

            var toneValues = new SimpleDictionary<int, List<int>> { AddIfMissing = true, DefaultValueCreator = () => new List<int>() };
            toneValues[1].Add(250);
            Assert.Equal(new[] { 250 }, toneValues[1]);

            var cache = new ValueCache<int, object>(key => new object());
            object first = cache[5];
            Assert.Same(first, cache[5]);
            cache.Remove(5);
            Assert.NotSame(first, cache[5]);
        }

        private sealed class Settings1 : ICloneable, IComparable
        {
            public object Clone() => this;
            public int CompareTo(object other) => 0;
        }

        /// <summary>
        /// A new connection registers fresh settings; the provider must hand out the newest.
        /// </summary>
        [Fact]
        public void InterfaceProviderHandsOutTheLatestRegistration()
        {
            IInterfaceProvider provider = new InterfaceProvider();
            var first = new Settings1();
            var second = new Settings1();

            provider.RegisterInterface(first);
            provider.RegisterInterface(second);

            Assert.Same(second, provider.GetInterface<ICloneable>());
            Assert.Same(second, provider.GetInterface<IComparable>());
            Assert.Null(provider.GetInterface<IDisposable>());
        }

        private enum Command : ushort { SetFrequency = 0x0400, SetToneSwitch = 0x0501, CalibSetAttn = 0x0603 }

        private enum DeviceEvent : ushort { Signal50Percent = 0x2506 }

        private sealed class RecordingLink : IStandardCommunication
        {
            public readonly List<Tuple<ushort, ushort, byte[]>> Sent = new List<Tuple<ushort, ushort, byte[]>>();
            public IList<long> FindDevices() => new List<long> { 7 };
            public long Serial { get; private set; }
            public bool IsConnected { get; private set; }
            public bool Connect(long serial) { Serial = serial; return IsConnected = true; }
            public void Disconnect() => IsConnected = false;
            public byte[] Transfer(ushort address, ushort command, byte[] data) { Sent.Add(Tuple.Create(address, command, data)); return new byte[0]; }
            public event Action<ushort, byte[]> EventReceived = (code, data) => { };
            public event Action ConnectionLost = () => { };
            public void Raise(ushort code, params byte[] data) => EventReceived(code, data);
        }

        /// <summary>
        /// 028 prefixes channel 1 as a ushort or as the raw bytes 1, 0; both must reach the device
        /// as the same little-endian bytes, and device events must reach the set receiver only.
        /// </summary>
        [Fact]
        public void CommunicationHelperPacksParametersAndDispatchesEvents()
        {
            var link = new RecordingLink();
            var helper = new CommunicationHelper(0, link);
            Assert.Throws<InvalidOperationException>(() => helper.SendCommand(Command.SetFrequency, (ushort)1, (ushort)1000));
            int established = 0;
            helper.ConnectionEstablished += () => established++;
            Assert.True(helper.Connect(7));
            Assert.Equal(1, established);

            helper.SendCommand(Command.SetFrequency, (ushort)1, (ushort)1000);
            helper.SendCommand(Command.SetToneSwitch, new byte[] { 1, 0, 1 });
            helper.SendCommand(Command.CalibSetAttn, (ushort)1, 2.5f, true);

            Assert.Equal(new byte[] { 1, 0, 0xE8, 0x03 }, link.Sent[0].Item3);
            Assert.Equal((ushort)0x0400, link.Sent[0].Item2);
            Assert.Equal(new byte[] { 1, 0, 1 }, link.Sent[1].Item3);
            Assert.Equal(new byte[] { 1, 0, 0, 0, 0x20, 0x40, 1 }, link.Sent[2].Item3);

            var received = new List<bool>();
            helper.SetEventReceiver(DeviceEvent.Signal50Percent, parameters => received.Add(parameters.ReadBoolean()));
            link.Raise(0x2506, 1);
            link.Raise(0x2510, 0);
            helper.RemoveEventReceiver(DeviceEvent.Signal50Percent);
            link.Raise(0x2506, 0);
            Assert.Equal(new[] { true }, received);
        }
    }
}
