// Stand-in for the ADI clinic database host's SDK: the extra named values that every host record
// carries, kept in a dictionary.
namespace OtoAccess.Echo.Database
{
    using System;
    using System.Collections.Generic;
    using SELDAVEX.Common.DatabaseInterface;

    public abstract class PropertyBag : IPropertyCollection
    {
        private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public IEnumerable<string> PropertyNames => m_properties.Keys;

        public object this[string propertyName]
        {
            get => m_properties.TryGetValue(propertyName, out var value) ? value : null;
            set => m_properties[propertyName] = value;
        }

        public bool PropertyExists(string propertyName) => m_properties.ContainsKey(propertyName);

        public Type GetPropertyType(string propertyName) => this[propertyName]?.GetType();
    }
}
