/*
 * Registry that maps a Type to an instance, read back by generic type.
 */
using System;

namespace ZALNERO.Common.CommonTools.InterfaceTools
{
    public interface IInterfaceProvider
    {
        void Register(Type type, object instance);

        /// <summary>
        /// Registers the instance under every interface it implements.
        /// </summary>
        void RegisterInterface(object instance);

        T GetInterface<T>();
    }
}
