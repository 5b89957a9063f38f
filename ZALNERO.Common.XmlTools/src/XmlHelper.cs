/*
 * Reads and writes typed values in XML settings and calibration documents. Values are written as
 * text in the invariant culture: numbers in their shortest round-trip form or in a given format,
 * enums by member name (by number for a value no member stands for), dates in the round-trip ("o")
 * form, booleans as true/false and byte arrays as hex. ReadValue and ReadAttribute parse the same
 * forms back and answer the given default when the node, the value or a parsable text is missing.
 * A null or empty XPath means the node itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace ZALNERO.Common.XmlTools
{
    public static class XmlHelper
    {
        public static XmlDocument Load(byte[] data)
        {
            var document = new XmlDocument();
            using (var stream = new MemoryStream(data))
                document.Load(stream);
            return document;
        }

        public static XmlDocument CreateDocument(string rootName)
        {
            var document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            document.AppendChild(document.CreateElement(rootName));
            return document;
        }

        /// <summary>
        /// The first element the XPath selects under node, or null; a null node gives null.
        /// </summary>
        public static XmlElement SelectSingleNode(XmlNode node, string xpath)
        {
            return node?.SelectSingleNode(xpath) as XmlElement;
        }

        /// <summary>
        /// The nodes the XPath selects under node; a null node selects none.
        /// </summary>
        public static XmlNodeList SelectNodes(XmlNode node, string xpath)
        {
            return node != null ? node.SelectNodes(xpath) : new XmlDocument().ChildNodes;
        }

        public static IEnumerable<XmlElement> SelectElements(XmlNode node, string xpath)
        {
            return SelectNodes(node, xpath).OfType<XmlElement>();
        }

        public static T ReadValue<T>(this XmlNode node, string xpath, T defaultValue)
        {
            XmlNode valueNode = string.IsNullOrEmpty(xpath) ? node : node?.SelectSingleNode(xpath);
            return valueNode == null ? defaultValue : Parse(valueNode.InnerText, defaultValue);
        }

        public static T ReadAttribute<T>(this XmlElement element, string name, T defaultValue)
        {
            return element == null || !element.HasAttribute(name) ? defaultValue : Parse(element.GetAttribute(name), defaultValue);
        }

        public static T GetAttribute<T>(XmlElement element, string name, T defaultValue)
        {
            return ReadAttribute(element, name, defaultValue);
        }

        /// <summary>
        /// Writes value as the text of the node the XPath names under element; a missing node is
        /// created, with one element per step of a path like "A/B" and an attribute for "@Name".
        /// </summary>
        public static void WriteValue<T>(this XmlElement element, string xpath, T value, string format = null)
        {
            string text = Format(value, format);
            if (string.IsNullOrEmpty(xpath))
            {
                element.InnerText = text;
                return;
            }
            XmlNode node = element.SelectSingleNode(xpath);
            if (node != null)
            {
                node.InnerText = text;
                return;
            }
            int lastStep = xpath.LastIndexOf('/');
            XmlElement parent = lastStep < 0 ? element : AutoGetElement(element, xpath.Substring(0, lastStep));
            string name = xpath.Substring(lastStep + 1);
            if (name.StartsWith("@"))
                parent.SetAttribute(name.Substring(1), text);
            else
                AddElement(parent, name).InnerText = text;
        }

        public static void WriteAttribute<T>(this XmlElement element, string name, T value)
        {
            element.SetAttribute(name, Format(value, null));
        }

        public static XmlElement AddElement(this XmlElement parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
        }

        public static XmlElement AddElement(this XmlElement parent, string name, string value)
        {
            XmlElement element = AddElement(parent, name);
            element.InnerText = value;
            return element;
        }

        /// <summary>
        /// The child element the path names, each missing step of a path like "A/B" being created.
        /// </summary>
        public static XmlElement AutoGetElement(this XmlElement parent, string path)
        {
            XmlElement element = parent;
            foreach (string name in path.Split('/'))
                element = SelectSingleNode(element, name) ?? AddElement(element, name);
            return element;
        }

        /// <summary>
        /// Makes destination, which may belong to another document, a copy of source: its own
        /// attributes and child nodes are replaced by those of source.
        /// </summary>
        public static void Copy(this XmlElement source, XmlElement destination)
        {
            destination.RemoveAll();
            foreach (XmlAttribute attribute in source.Attributes)
                destination.SetAttribute(attribute.Name, attribute.Value);
            foreach (XmlNode child in source.ChildNodes)
                destination.AppendChild(destination.OwnerDocument.ImportNode(child, true));
        }

        public static void Remove(XmlNode node)
        {
            node.ParentNode?.RemoveChild(node);
        }

        public static byte[] ToHexBinary(this XmlNode node)
        {
            return Convert.FromHexString(node.InnerText.Trim());
        }

        private static string Format(object value, string format)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case byte[] bytes:
                    return Convert.ToHexString(bytes);
                case bool flag:
                    return XmlConvert.ToString(flag);
                case DateTime date:
                    return date.ToString(format ?? "o", CultureInfo.InvariantCulture);
                case IFormattable formattable:
                    return formattable.ToString(format, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        private static T Parse<T>(string text, T defaultValue)
        {
            Type type = typeof(T);
            if (type == typeof(string))
                return (T)(object)text;
            text = text.Trim();
            try
            {
                if (type.IsEnum)
                    return Enum.TryParse(type, text, true, out object value) ? (T)value : defaultValue;
                if (type == typeof(bool))
                    return (T)(object)XmlConvert.ToBoolean(text.ToLowerInvariant());
                if (type == typeof(DateTime))
                    return (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                if (type == typeof(byte[]))
                    return (T)(object)Convert.FromHexString(text);
                return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
