/*
 * Defines attributes that check a value against a rule: an integer range with an optional step, a
 * fixed set of integers, or a string length that may also allow null. Each subclass keeps its
 * limits from its constructor and answers through the generic IsValid. When the type argument is
 * not the one the rule handles, IsValid throws NotSupportedException rather than returning false.
 */
using System;
using System.Linq;

namespace Dratelio.Paris
{
    [AttributeUsage(AttributeTargets.Property |  AttributeTargets.Field)]
    abstract class ValidationAttribute : Attribute
    {
        public abstract bool IsValid<T>(T value);
    }

    class RangeValidationAttribute : ValidationAttribute
    {
        private readonly int minimum;
        private readonly int maximum;
        /// <summary>
        /// Spacing of the allowed values, counted from minimum rather than from zero.
        /// </summary>
        private readonly int step;

        public RangeValidationAttribute(int minimum, int maximum) : this(minimum, maximum, 1)
        {
        }

        public RangeValidationAttribute(int minimum, int maximum, int step)
        {
            this.minimum = minimum;
            this.maximum = maximum;
            this.step = step;
        }

        public override bool IsValid<T>(T value)
        {
            // The test is on the type argument, not the runtime value, so an int passed as
            // IsValid<object> still throws.
            if (typeof(int) != typeof(T))
            {
                throw new NotSupportedException();
            }

            int? valueInt = value as int?;

            // Both bounds are inclusive and the step is anchored at minimum. With 20, 120, 5, the
            // value 35 passes because (35 - 20) % 5 is 0, 37 fails the step, and 125 fails the
            // upper bound.
            return valueInt.HasValue
                && minimum <= valueInt
                && maximum >= valueInt    
                && 0 == (valueInt - minimum) % step;
        }
    }

    class ValuesValidationAttribute : ValidationAttribute
    {
        private readonly int[] values;

        public ValuesValidationAttribute(params int[] values)
        {
            this.values = values;
        }

        public override bool IsValid<T>(T value)
        {
            if (typeof(int) != typeof(T))
            {
                throw new NotSupportedException();
            }

            int? valueInt = value as int?;

            // Only exact membership passes, and an attribute built with no values rejects every
            // value.
            return valueInt.HasValue && values.Contains(valueInt.Value);
        }
    }

    class StringValidationAttribute : ValidationAttribute
    {
        /// <summary>
        /// Passing this as minimumLength accepts null in addition to strings within the length
        /// range.
        /// </summary>
        public const int NullString = -1;

        private readonly int minimumLength;
        private readonly int maximumLength;

        public StringValidationAttribute(int maximum) : this(0, maximum)
        {
        }

        public StringValidationAttribute(int minimumLength, int maximumLength)
        {
            if (minimumLength < NullString)
            {
                throw new ArgumentOutOfRangeException(nameof(minimumLength));
            }

            this.minimumLength = minimumLength;
            this.maximumLength = maximumLength;
        }

        public override bool IsValid<T>(T value)
        {
            if (typeof(string) != typeof(T))
            {
                throw new NotSupportedException();
            }

            string valueString = value as string;

            // With (NullString, 10), null, an empty string and strings of up to ten characters
            // pass. With (0, 10) or the one-argument form, null fails.
            return (null == valueString && NullString == minimumLength)
                || (valueString != null
                    && minimumLength <= valueString.Length
                    && maximumLength >= valueString.Length);
        }
    }
}
