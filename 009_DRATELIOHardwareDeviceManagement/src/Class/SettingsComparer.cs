/*
 * Compares two device settings by value: two settings are equal when every setting they expose
 * through their interface holds the same value, section by section for settings made of sections.
 * Two missing settings are equal; a missing one never equals a present one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DRATELIO.Hardware.DeviceManagement.Class
{
    public class SettingsComparer : IEqualityComparer<Dratelio.Platform.Mars.Interfaces.ISettings>, IEqualityComparer<Dratelio.Paris.ISettings>
    {
        public bool Equals(Dratelio.Platform.Mars.Interfaces.ISettings x, Dratelio.Platform.Mars.Interfaces.ISettings y) =>
            AreEqual(x, y, typeof(Dratelio.Platform.Mars.Interfaces.ISettings));

        public bool Equals(Dratelio.Paris.ISettings x, Dratelio.Paris.ISettings y) =>
            AreEqual(x, y, typeof(Dratelio.Paris.ISettings));

        public int GetHashCode(Dratelio.Platform.Mars.Interfaces.ISettings obj) => obj?.SymbolSet.GetHashCode() ?? 0;

        public int GetHashCode(Dratelio.Paris.ISettings obj) => obj?.Basic?.SymbolSet.GetHashCode() ?? 0;

        /// <summary>
        /// Compares the values of the properties that the given interface declares; a property whose
        /// type is itself an interface (a settings section) is compared the same way.
        /// </summary>
        private static bool AreEqual(object x, object y, System.Type type)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .All(p => p.PropertyType.IsInterface
                    ? AreEqual(p.GetValue(x), p.GetValue(y), p.PropertyType)
                    : Equals(p.GetValue(x), p.GetValue(y)));
        }
    }
}
