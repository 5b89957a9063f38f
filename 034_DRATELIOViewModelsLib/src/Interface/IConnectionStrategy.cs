/*
 * A contravariant test of whether two items count as connected.
 */
namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IConnectionStrategy<in T>
    {
        bool AreItemsConnected(T item1, T item2);
    }
}
