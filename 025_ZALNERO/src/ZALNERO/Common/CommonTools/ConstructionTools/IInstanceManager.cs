namespace ZALNERO.Common.CommonTools.ConstructionTools
{
    /// <summary>
    /// This is the interface to make a manager for a certain type. If you request an object, you don't know now if it has already
    /// been produced or needs to be produced. The juicy thing about an instance manager is, that you can ask an instance manager
    /// for an actual instance. When calling get it will produce the instance if it wasn't already or it will return the old instance
    /// if that already exists.
    /// </summary>
    /// <typeparam name="T">This indicates the type that should instantiated when called.</typeparam>
    public interface IInstanceManager<T>
    {
        // Returns an object of a certain type. When get is called, the object
        // is created and made available via get.
        T GetInstance();
    }
}
