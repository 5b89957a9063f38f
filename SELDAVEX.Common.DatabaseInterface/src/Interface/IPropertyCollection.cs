/*
 * Named extra values of a database object that the common properties do not cover. A caller asks
 * which names exist and of what type before it reads or writes one by name.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;
    using System.Collections.Generic;

    public interface IPropertyCollection
    {
        IEnumerable<string> PropertyNames { get; }

        object this[string propertyName] { get; set; }

        bool PropertyExists(string propertyName);

        Type GetPropertyType(string propertyName);
    }
}
