/*
 * General helpers for sequences, lists, dictionaries and tasks, plus copying of properties by
 * reflection. WithProgress reports the fraction done while a sequence is enumerated. ToPairs
 * groups items two by two into Pair objects, and ToPairsOrSingle unwraps any pair whose second
 * slot is empty. Sort reorders an ObservableCollection in place through Move, so bound observers
 * see each step.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Reflection;
  using System.Threading.Tasks;

  public static class GenericExtensions
  {
    public static IEnumerable<T> ToEnumerable<T>(this T item)
    {
      // A null item gives an empty sequence, not a sequence that holds null.
      if (item == null) yield break;
      yield return item;
    }

    public static IEnumerable<T> WithProgress<T>(
      this ICollection<T> collection, IProgress<double?> progress)
      => collection.WithProgress(progress, collection.Count);

    public static IEnumerable<T> WithProgress<T>(
      this IEnumerable<T> enumerable, IProgress<double?> progress, int totalSteps)
    {
      int progressIndex = 0;
      foreach (var item in enumerable)
      {
        // The fraction is reported before each item is handed out. With 4 steps the reports are 0,
        // 0.25, 0.5 and 0.75, then 1.0 after the loop.
        progress?.Report(progressIndex++ / (double)totalSteps);
        yield return item;
      }
      // Reached only if the caller enumerates to the end. Stopping early skips this final report.
      progress?.Report(1.0);
    }

    /// <summary>Copies all values from the readable source properties to the writable destination properties that share the same name. Destination properties without a matching source property are left unchanged.</summary>
    /// <param name="source">object to copy the values from</param>
    /// <param name="dest">object to copy the values to</param>
    public static void CopyPropertiesTo<T1, T2>(this T1 source, T2 dest)
    {
      // Properties are matched by name only. A same-named property of an incompatible type makes
      // SetValue throw.
      var destProps = typeof(T2).GetProperties().Where(x => x.CanWrite).ToList();
      foreach (PropertyInfo sourceProp in typeof(T1).GetProperties().Where(x => x.CanRead))
        destProps.FirstOrDefault(x => x.Name == sourceProp.Name)?
          .SetValue(dest, sourceProp.GetValue(source, null), null);
    }

    public static T[] ToArraySetLength<T>(this IEnumerable<T> enumerable, int length)
    {
      var array = enumerable.ToArray();
      // A larger length pads with default values and a smaller one cuts off the tail. For example,
      // {1,2,3} with length 5 gives {1,2,3,0,0}.
      Array.Resize(ref array, length);
      return array;
    }

    public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
    {
      foreach (T item in enumeration)
      {
        action(item);
      }
    }

    public static IEnumerable<T> OrEmpty<T>(this IEnumerable<T> enumeration)
      => enumeration ?? System.Linq.Enumerable.Empty<T>();

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable) => enumerable == null || !enumerable.Any();

    public static string StringJoin<T>(this IEnumerable<T> enums, string separator = "") where T : Enum
      => string.Join(separator, enums.Select(e => e.ToString()));

    public static string Concat(this IEnumerable<string> strings)
      => string.Concat(strings);

    public static async Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan timeout)
    {
      // The Task.WhenAny method returns a task that completes when any of the supplied tasks has completed.
      // As its arguments, it takes the asynchronous task and another task produced by the Task.Delay method.
      // The latter task completes after a specified time interval.
      // See https://learn.microsoft.com/en-us/dotnet/csharp/programming-guide/concepts/async/how-to-extend-the-async-walkthrough-by-using-task-whenany
      using var timeoutCancellationTokenSource = new System.Threading.CancellationTokenSource();
      var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
      if (completedTask == task)
      {
        // Cancelling the delay once the task has won stops its timer.
        timeoutCancellationTokenSource.Cancel();
        // Awaiting the finished task rethrows its own exception, if it has one.
        return await task;
      }
      // The original task is not cancelled on timeout and keeps running.
      throw new TimeoutException();
    }

    /// <summary>
    /// Returns the same item twice, so x gives {x, x}.
    /// </summary>
    public static IEnumerable<T> ToDyad<T>(this T item) => Enumerable.Repeat(item, 2);

    /// <summary>
    /// Dividing the index by two puts items 0 and 1 in group 0, items 2 and 3 in group 1, and so
    /// on. For {a,b,c} the result is (a,b) and (c,null).
    /// </summary>
    public static IEnumerable<Pair<T>> ToPairs<T>(this IEnumerable<T> items) where T : class
      => items.Select((item, index) => new {index, item})
        .GroupBy(x => x.index / 2)
        .Select(g => new Pair<T>(g.ElementAt(0).item, g.ElementAtOrDefault(1)?.item));

    /// <summary>
    /// An empty Second is detected by null, so a pair whose real second item is null also comes
    /// back as its first item alone.
    /// </summary>
    public static IEnumerable<object> ToPairsOrSingle<T>(this IEnumerable<T> items) where T : class
      => items.ToPairs().Select(pair => pair.Second == null ? (object)pair.First : pair);

    /**SORTING ALGORITHMS ##############################################*/

    /// <summary>
    /// A bubble sort algorithm for ObservableCollections. Implemented as an extension method, it sorts the collection in place
    /// by moving its items.
    /// </summary>
    /// <param name="comparer">
    /// The IComparer<T> implementation to compare two items in the collection. 
    /// Takes two items of type T as paramters, and will return 1 if the first parameter 
    /// is greater than the second, 0 if they are equal, and -1 if the first paramter is 
    /// less than the second.
    /// </param>
    /// <returns>true if any item was moved, otherwise false</returns>
    public static bool Sort<T>(this ObservableCollection<T> collection, IComparer<T> comparer)
    {
      // Stays false if the collection was already in order.
      bool sorted = false;
      if (comparer == null)
        throw new ArgumentNullException();
      // Each outer pass moves the largest remaining item to the end, so the inner range shrinks by
      // one per pass.
      for (int i = 0; i < collection.Count - 1; i++)
      {
        for (int j = 0; j < (collection.Count - i - 1); j++)
        {
          if (comparer.Compare(collection[j], collection[j + 1]) > 0)
          {
            // Moving the right-hand item one place left swaps the two neighbours with a single
            // Move notification.
            collection.Move(j + 1, j);
            sorted = true;
          }
        }
      }
      return sorted;
    }

    /// <summary>
    /// The predicate may run twice over the leading items, once for Any and once for First.
    /// </summary>
    public static T FirstOrFallback<T>(this T[] list, Func<T, bool> predicate, T fallback)
      => list.Any(predicate) ? list.First(predicate) : fallback;

    public static KeyValuePair<TKey, TValue> FirstOrFallback<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<KeyValuePair<TKey, TValue>, bool> predicate, KeyValuePair<TKey, TValue> fallback = default)
      => dictionary.Any(predicate) ? dictionary.First(predicate) : fallback;

    public static void AddRange<T>(this IList<T> collection, IEnumerable<T> items)
    {
      foreach (T item in items)
      {
        collection.Add(item);
      }
    }

    public static void RemoveRange<T>(this IList<T> collection, IEnumerable<T> items)
    {
      // A null or empty items sequence does nothing. For each entry, Remove drops only the first
      // equal item.
      if (!(items?.Any() ?? false))
        return;
      foreach (T item in items)
        collection.Remove(item);
    }

    public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
      // Adds a new key or overwrites the existing value, so a duplicate key never throws as it
      // would with Add.
      if (!dictionary.ContainsKey(key))
      {
        dictionary.Add(key, value);
        return;
      }
      dictionary[key] = value;
    }
  }
}
