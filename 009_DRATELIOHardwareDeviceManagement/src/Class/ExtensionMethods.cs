/*
 * Converts device text to transducer types, maps sentinel integers to null, strips XML namespaces
 * and xsi:nil elements, and runs XPath against one fixed namespace. The XPath helper rewrites
 * plain paths so that each step carries the "ns" prefix before querying. The remaining extensions
 * pick a display layout per device and pass empty item arrays to a measurement builder. The
 * methods share no state, so they can be called in any order.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Class
{
    public static class ExtensionMethods
    {
        public static TransducerType ToTestDataTransducerType(this string source)
        {
            // The parse is case-sensitive and its result is ignored, so null or unknown text
            // yields the enum's zero value. A numeric string such as "7" parses even if no member
            // has that value.
            Enum.TryParse<TransducerType>(source, out var transducerType);

            return transducerType;
        }

        public static int? ToNullableInt(this int value)
        {
            // Both extremes are treated as "no value" sentinels, so only values strictly between
            // them survive.
            if (value == int.MinValue || value == int.MaxValue)
            {
                return null;
            }

            return value;
        }

        public static string RemoveAllXmlNamespaces(this string xmlDocument)
        {
            var trimmed = XElement.Parse(xmlDocument)?.RemoveAllNamespaces();

            return trimmed.ToString();
        }

        public static XElement RemoveAllNamespaces(this XElement xmlDocument)
        {
            if (xmlDocument.HasElements)
            {
                // Each element is rebuilt from its local name alone. Attributes are not copied,
                // and a parent keeps only its child elements, not its own direct text.
                return new XElement(xmlDocument.Name.LocalName, xmlDocument.Elements().Select(RemoveAllNamespaces));
            }
            else
            {
                XElement xElement = new XElement(xmlDocument.Name.LocalName);
                // A leaf keeps only its text value under the unqualified name.
                xElement.Value = xmlDocument.Value;

                return xElement;
            }
        }

        public static XmlDocument RemoveNullFields(this XmlDocument xmldoc)
        {
            XmlNamespaceManager xsiManager = new XmlNamespaceManager(xmldoc.NameTable);
            xsiManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // Matches every element at any depth whose xsi:nil attribute is exactly 'true'.
            XmlNodeList nodeList = xmldoc.SelectNodes("//*[@xsi:nil='true']", xsiManager);

            if (nodeList == null || nodeList.Count <= 0)
            {
                return xmldoc;
            }

            for (int i = 0; i < nodeList.Count; i++)
            {
                // Each matched element is detached from its parent. The document is changed in
                // place, and the same instance is returned.
                var currentNode = nodeList[i].ParentNode;

                if (currentNode == null)
                {
                    continue;
                }

                currentNode.RemoveChild(nodeList[i]);
            }

            return xmldoc;
        }

        internal static XmlNodeList SelectIaNodes(this XmlElement element, string xpath)
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(new NameTable());
            nsmgr.AddNamespace("ns", "uuid:ee2fbfd9-47a5-4dc8-a9eb-42d9995802ab");
            return element.SelectNodes(ConvertXPath(xpath), nsmgr);
        }

        private static string ConvertXPath(string strXPath)
        {
            // An empty path is returned unchanged.
            if (strXPath.Length == 0)
            {
                return strXPath;
            }

            // Only a path that starts with a name gets its first step prefixed. Paths starting
            // with "/" or "." are left for the regex.
            if (char.IsLetter(strXPath[0]))
            {
                strXPath = "ns:" + strXPath;
            }

            // Each "/" followed by a word character becomes "/ns:". For example, "Test/Result"
            // first becomes "ns:Test/Result", then "ns:Test/ns:Result". "//Item" becomes
            // "//ns:Item", and "/@id" stays as it is because "@" is not a word character.
            return System.Text.RegularExpressions.Regex.Replace(strXPath, @"/\w*?\b", "/ns:");
        }

        internal static DisplayTypeEnum? ToDefaultDisplayType(this DeviceEnum deviceType)
        {
            switch (deviceType)
            {
                case DeviceEnum.Rome: return DisplayTypeEnum.EAR3x3;
                case DeviceEnum.Paris: return DisplayTypeEnum.EAR5x5;
            }

            // Device types without a case here have no default layout.
            return null;
        }

        #region Empty DataContainer

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptyToneAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddToneAudiometryItems(new Tone[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptySpeechAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddSpeechAudiometryItems(new Speech[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptyFreiburgerAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder)
        {
            // Freiburger items go through the speech audiometry call, not a dedicated one.
            return builder.AddSpeechAudiometryItems(new Freiburger[] { }) as TestDataBuilder<IAudiometryMeasurements>;
        }

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptyQuickSinAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddQuickSinAudiometryItems(new QuickSin[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptySisiAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddSisiAudiometryItems(new Sisi[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptyAblbAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddAblbAudiometryItems(new Ablb[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptyMlbAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddMlbAudiometryItems(new Mlb[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptyToneDecayAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddToneDecayAudiometryItems(new ToneDecay[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        public static TestDataBuilder<IAudiometryMeasurements> AddEmptyLangenbeckAudiometry(
            this TestDataBuilder<IAudiometryMeasurements> builder) =>
                builder.AddLangenbeckAudiometryItems(new Langenbeck[] { }) as TestDataBuilder<IAudiometryMeasurements>;

        #endregion
    }
}
