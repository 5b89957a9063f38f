/*
 * Pairs a contract type with the class that implements it, for registration in a dependency
 * injection container. Create<T>() maps a class to itself.
 */
using System;

namespace ZALNERO.Common.CommonTools
{
    public sealed class TypeMap
    {
        private TypeMap(Type from, Type to)
        {
            From = from;
            To = to;
        }

        public Type From { get; }

        public Type To { get; }

        public static TypeMap Create<T>()
        {
            return new TypeMap(typeof(T), typeof(T));
        }

        public static TypeMap Create<TInterface, TImplementation>() where TImplementation : TInterface
        {
            return new TypeMap(typeof(TInterface), typeof(TImplementation));
        }
    }
}
