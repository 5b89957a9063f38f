/*
 * Returns an interface of the requested type T for a given IGeneralHardware.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface ISpecialInterfaceProvider
    {
        T GetInterface<T>(IGeneralHardware hardware);
    }
}
