/*
 * Small helpers: one wraps an optional value as a sequence of zero or one items, the other upserts
 * entries keyed by their first string in a list of triples.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Extensions;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Internal extensions used in the testdata.fileintegration class.
/// </summary>
internal static class InternalExtensions
{
    /// <summary>
    /// Converts a nullable object to an <see cref="IEnumerable{T}"/>.
    /// </summary>
    /// <typeparam name="T">Type of the item.</typeparam>
    /// <param name="item">The object to convert.</param>
    /// <returns>The enumerable instance.</returns>
    public static IEnumerable<T> ToEnumerable<T>(this T? item)
    {
        // Runs only when the sequence is enumerated; a null item gives an empty sequence.
        if (item == null)
        {
            yield break;
        }

        yield return item;
    }

    /// <summary>
    /// Adds or replaces an item by the first element.
    /// </summary>
    /// <param name="tupleList">The tuple list which should be updated.</param>
    /// <param name="tuple">The tuple key-value pair.</param>
    public static void AddOrReplace(this List<(string, string, int?)>? tupleList, (string, string, int?) tuple)
    {
        // Keys are compared with ordinal, case-sensitive equality, and only the first matching
        // entry is replaced. For example, adding ("A","x",null) to a list holding ("A","y",5)
        // replaces that entry, while ("a","x",null) is appended.
        var itemIndex = tupleList?.Any() is true
            ? tupleList.FindIndex(t => t.Item1.Equals(tuple.Item1))
            : -1;

        if (itemIndex < 0)
        {
            tupleList ??= new List<(string, string, int?)>();
            tupleList.Add(tuple);
        }
        else
        {
            tupleList![itemIndex] = tuple;
        }
    }
}
