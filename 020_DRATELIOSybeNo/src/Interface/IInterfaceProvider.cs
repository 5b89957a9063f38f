using DRATELIO.SybeNo.Class;

namespace DRATELIO.SybeNo.Interface
{
    /// <summary>
    /// Provider of interface that associates function with a view model.
    /// </summary>
    public interface IInterfaceProvider
    {
        /// <summary>
        /// Returns an interface to a desired type.
        /// </summary>
        /// <typeparam name="T">Type of the resource that is bound to a view model.</typeparam>
        /// <returns>An interface to the specified resource.</returns>
        T GetInterface<T>() where T : class;
    }
}
