/*
 * Wraps one shared Random, created on first use of the class, to supply the booleans, numbers,
 * enum values, strings and element picks used in test data. Upper bounds of the integer methods
 * are exclusive, as with Random.Next.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Simulation.TestDataGenerator.Class
{
    public static class Randomizer
    {
        private static readonly Random m_random = new Random();

        public static bool GetRandomBool
        {
            get
            {
                // Values 0 to 49 out of 0 to 99 give true, so true comes up half the time.
                var randomNumber = m_random.Next(100);
                return randomNumber < 50;
            }
        }

        public static int GetRandomNumber(int min, int max)
        {
            return m_random.Next(min, max);
        }

        public static double GetRandomDouble(double min, double max)
        {
            return ReflexCurveGenerator.NextDouble(m_random, min, max);
        }

        public static int? GetRandomNumberOrNull(int min, int max)
        {
            // A value comes back when the flip is false, so null and a number each occur about
            // half the time.
            return !GetRandomBool ? m_random.Next(min, max) : (int?)null;
        }

        public static T RndEnum<T>()
        {
            // Public static fields of an enum are its members, so each member is equally likely.
            var values = typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            var randomValue = m_random.Next(values.Length);
            return (T)Enum.Parse(typeof(T), values[randomValue].Name);
        }

        public static string GenerateString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz ";
            var builder = new System.Text.StringBuilder(length);

            for (int i = 0; i < length; i++)
            {
                builder.Append(chars[m_random.Next(chars.Length)]);
            }

            return builder.ToString();
        }

        public static T RandomElement<T>(this IEnumerable<T> e)
        {
            var collection = e as T[] ?? e.ToArray();
            // An empty sequence makes index 0 out of range, so this throws.
            return collection.ToArray()[m_random.Next(collection.Count())];
        }
    }
}
