/*
 * Answers whether a type T is defined, and whether it has a named property getter, a property
 * setter, or a method at a given index.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface ISupportRequest
    {
        bool TypeDefined<T>();

        bool HasPropertySetter<T>(string propertyName);

        bool HasPropertyGetter<T>(string propertyName);

        bool HasMethod<T>(string memberName, int index);
    }
}
