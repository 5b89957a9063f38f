namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>
    /// This is a list of specifications for a specific device.
    /// </summary>
    public interface IDeviceSpecs
    {
        /// <summary>
        /// Gets a specification object of a certain type. The object is inserted on module with <see cref="IGeneralHardware.GetInterface{T}"/>.
        /// </summary>
        /// <typeparam name="T">The type of the specification object.</typeparam>
        /// <returns>An instance of the specified specification object. If no spec exists for <see cref="T"/>, null is returned.</returns>
        T GetSpecifications<T>();
    }
}
