/*
 * Hands out registered objects by interface. RegisterInterface files an object under every
 * interface its class implements; an object registered later under the same interface replaces
 * the earlier one. GetInterface answers the object filed under the asked type, or default.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.InterfaceTools
{
    public class InterfaceProvider : IInterfaceProvider
    {
        private readonly Dictionary<Type, object> interfaces = new Dictionary<Type, object>();

        public void Register(Type type, object instance)
        {
            interfaces[type] = instance;
        }

        public void RegisterInterface(object instance)
        {
            foreach (Type type in instance.GetType().GetInterfaces())
                Register(type, instance);
        }

        public T GetInterface<T>()
        {
            return interfaces.TryGetValue(typeof(T), out object instance) ? (T)instance : default(T);
        }
    }
}
