/*
 * Wraps an enum value sent between the device and its clients. The wrapper is a struct with a
 * public Value property, so XmlSerializer writes and reads it like any other member (the wrapped
 * enum keeps its own XmlEnum names), and a plain enum value converts to it implicitly.
 */
using System.Collections.Generic;

namespace Dratelio.Common.Communication
{
    public struct AppLibEnum<T> where T : struct
    {
        public AppLibEnum(T value)
        {
            Value = value;
        }

        /// <summary>
        /// The wrapped value; settable for XML serialization.
        /// </summary>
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
    }
}
