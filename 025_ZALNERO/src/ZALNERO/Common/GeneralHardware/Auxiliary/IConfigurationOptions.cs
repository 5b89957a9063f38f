/*
 * Exposes indexed configuration values that callers read and write as structs of their chosen type
 * T, alongside a sequence of Types.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;
    using System.Collections.Generic;

    public interface IConfigurationOptions
    {
        IEnumerable<Type> Types { get; }

        T GetValue<T>(int index) where T: struct;

        void SetValue<T>(int index, T value) where T: struct;
    }
}
