/*
 * A list that also carries a fixed key and implements IGrouping. Hand-built groups can therefore
 * be used wherever GroupBy results are expected.
 */
namespace DRATELIO.SybeNo.Class
{
  using System.Collections.Generic;
  using System.Linq;

  public class Grouping<TKey, TElement> : List<TElement>, IGrouping<TKey, TElement>
  {
    public Grouping(TKey key) => Key = key;
    public Grouping(TKey key, int capacity) : base(capacity) => Key = key;
    public Grouping(TKey key, IEnumerable<TElement> collection) : base(collection) => Key = key;

    public TKey Key { get; }
  }
}
