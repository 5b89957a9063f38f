/*
 * Wraps an enum value sent between the device and its clients. In XML the wrapper is written like
 * the plain enum, as element text holding the member's XmlEnum name (or its own name), so it reads
 * what the other side writes. A value this side does not know, from a newer device, is not an
 * error: a number is kept as it is and an unknown name reads as the default value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dratelio.Common.Communication
{
    public struct AppLibEnum<T> : IXmlSerializable where T : struct
    {
        private static Dictionary<string, T> valuesByName;
        private static Dictionary<T, string> namesByValue;

        public AppLibEnum(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public T Unwrap()
        {
            return Value;
        }

        public static implicit operator AppLibEnum<T>(T value) => new AppLibEnum<T>(value);

        public static explicit operator T(AppLibEnum<T> appLibEnum) => appLibEnum.Value;

        public static bool operator ==(AppLibEnum<T> left, AppLibEnum<T> right) => EqualityComparer<T>.Default.Equals(left.Value, right.Value);

        public static bool operator !=(AppLibEnum<T> left, AppLibEnum<T> right) => !(left == right);

        public static bool operator ==(AppLibEnum<T> left, T right) => EqualityComparer<T>.Default.Equals(left.Value, right);

        public static bool operator !=(AppLibEnum<T> left, T right) => !(left == right);

        public static bool operator ==(T left, AppLibEnum<T> right) => right == left;

        public static bool operator !=(T left, AppLibEnum<T> right) => !(right == left);

        public override bool Equals(object obj)
        {
            return (obj is AppLibEnum<T> other && this == other) || (obj is T value && this == value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            var text = reader.ReadElementContentAsString().Trim();
            BuildNames();
            if (valuesByName.TryGetValue(text, out var value))
            {
                Value = value;
            }
            else if (long.TryParse(text, out var number))
            {
                Value = (T)Enum.ToObject(typeof(T), number);
            }
            else
            {
                Value = default(T);
            }
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            BuildNames();
            writer.WriteString(namesByValue.TryGetValue(Value, out var name) ? name : Convert.ToInt64(Value).ToString());
        }

        private static void BuildNames()
        {
            if (namesByValue != null)
            {
                return;
            }
            var byName = new Dictionary<string, T>();
            var byValue = new Dictionary<T, string>();
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var value = (T)field.GetValue(null);
                var name = field.GetCustomAttribute<XmlEnumAttribute>()?.Name ?? field.Name;
                byName[name] = value;
                if (!byValue.ContainsKey(value))
                {
                    byValue.Add(value, name);
                }
            }
            valuesByName = byName;
            namesByValue = byValue;
        }
    }
}
