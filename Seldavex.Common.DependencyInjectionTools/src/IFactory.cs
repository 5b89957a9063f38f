/*
 * Creates a new T on each call, for types that a driver hands out as factories.
 */
namespace Seldavex.Common.DependencyInjectionTools
{
    public interface IFactory<out T>
    {
        T Resolve();
    }
}
