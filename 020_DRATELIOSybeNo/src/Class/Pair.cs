/*
 * Immutable holder of two reference-type items. Second may be null, which ToPairs uses for an odd
 * last item.
 */
namespace DRATELIO.SybeNo.Class
{
  public class Pair<T> where T : class
  {
    public Pair(T first, T second)
    {
      First = first;
      Second = second;
    }

    public T First { get; }
    public T Second { get; }
  }
}
