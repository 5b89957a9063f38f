/*
 * Keeps a thread-safe set in which every item carries an absolute expiry time in milliseconds,
 * reset to now plus the default timeout each time the item is added. One one-shot timer is
 * re-armed for the earliest expiry after adds, removals and each expiry pass. When it fires, the
 * callback removes every item whose expiry has passed. It raises ItemRemoved for each removed item
 * and ItemsRemoved once per non-empty batch, then re-arms the timer. One lock object guards the
 * set, the expiry map and the timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Dratelio.Common.Communication.Detection.Network
{
  /// <summary>
  /// HashSet with Limited Life of Items
  /// </summary>
  /// <typeparam name="T"></typeparam>
  internal class LimitedLifeHashSet<T> : ICollection<T>
  {
    /// <summary>
    /// HashSet, based on HashSet
    /// </summary>
    private HashSet<T> hashSet;
    /// <summary>
    /// Dictionary of WallTime for Timeout, based on HashSet
    /// </summary>
    private Dictionary<T, int> wallTimes;
    /// <summary>
    /// Timer
    /// </summary>
    private Timer timer;

    /// <summary>
    /// Called when an item has timed out and been removed
    /// </summary>
    public event Action<T> ItemRemoved;
    /// <summary>
    /// Called when some items have been removed
    /// </summary>
    public event Action ItemsRemoved;

    /// <summary>
    /// Default Timeout (in ms)
    /// </summary>
    public int DefaultTimeout { get; private set; }

    /// <summary>
    /// Lock for Count, and Timeout 
    /// </summary>
    readonly object syncRoot = new object();

    public int Count
    {
      get
      {
        // The lock makes the count consistent with concurrent adds, removals and expiry passes.
        lock (syncRoot)
        { return hashSet.Count; }
      }
    }

    public bool IsReadOnly { get { return false; } }

    /// <summary>
    /// Constructor : do not forget to set up timeout for new items !
    /// </summary>
    /// <param name="defaultTimeout"></param>
    public LimitedLifeHashSet(int defaultTimeout)
    {
      lock (syncRoot)
      {
        hashSet = new HashSet<T>();
        wallTimes = new Dictionary<T, int>();
        DefaultTimeout = defaultTimeout;
      }
    }

    /// <summary>
    /// Add a new item, with its timeout
    /// </summary>
    /// <param name="item"></param>
    /// <returns>true if is a new item (not already in the hash list) </returns>
    public bool AddNew(T item)
    {

      lock (syncRoot)
      {
        bool isNewItem = hashSet.Add(item);
        int now = Now();
        if (isNewItem)
        {
          // Expiry is absolute on the Now() clock: with a timeout of 3000 and now at 1000, the
          // item expires at 4000.
          wallTimes.Add(item, now + DefaultTimeout);
        }
        else
        {
          // timeout updated
          wallTimes[item] = now + DefaultTimeout;
        }
        // Re-arms the timer for the earliest expiry, which may now be this item's.
        UpdateTimer(now);
        return isNewItem;
      }
    }

    /// <summary>
    /// Add a new item, with its timeout
    /// </summary>
    /// <param name="item"></param>
    public void Add(T item)
    {
      AddNew(item);
    }

    /// <summary>
    /// Remove an item
    /// </summary>
    /// <param name="item"></param>
    /// <returns>true if is the item was in the list</returns>
    public bool Remove(T item)
    {
      bool success;
      lock (syncRoot)
      {
        // The set and the expiry map always hold the same keys, so the map entry is removed only
        // when the set entry was there.
        success = hashSet.Remove(item);
        if (success)
        {
          wallTimes.Remove(item);
        }
      }
      if (success)
      {
        UpdateTimer(Now());
      }
      return success;
    }

    /// <summary>
    /// Test if the item is already there
    /// </summary>
    /// <param name="item"></param>
    /// <returns>True if Contains</returns>
    public bool Contains(T item)
    {
      lock (syncRoot)
      {
        return hashSet.Contains(item);
      }
    }

    /// <summary>
    /// Clear the whole list
    /// </summary>
    public void Clear()
    {
      lock (syncRoot)
      {
        hashSet.Clear();
        wallTimes.Clear();
      }
      // With the map empty, UpdateTimer leaves a pending timer as it is; when it fires, it finds
      // nothing expired and raises no events.
      UpdateTimer(Now());
    }

    /// <summary>
    /// Enumarator
    /// </summary>
    /// <returns></returns>
    public IEnumerator<T> GetEnumerator()
    {
      // The lock is held across each yield until enumeration ends or the enumerator is disposed,
      // so calls from other threads wait for the whole loop.
      lock (syncRoot)
      {
        foreach (T item in hashSet)
        {
          yield return item;
        }
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      if (array == null)
      {
        throw new ArgumentNullException("array is null");
      }
      if (0 > arrayIndex)
      {
        throw new ArgumentOutOfRangeException("arrayIndex is less than 0");
      }
      T[] currentArray;
      lock (syncRoot)
      {
        // Takes a snapshot under the lock so the size check and the copy use the same items.
        currentArray = hashSet.ToArray();
      }
      // Example: 3 items, an array of length 5 and arrayIndex 3 leave 2 free slots, so this
      // throws.
      if (currentArray.Length > array.Length - arrayIndex)
      {
        throw new ArgumentException("The number of elements in the source ICollection<T> is greater than the available space from arrayIndex to the end of the destination array.");
      }
      Array.Copy(currentArray, 0, array, arrayIndex, currentArray.Length);
    }

    /// <summary>
    /// Update the Timer, taking in account the target timeout
    /// </summary>
    /// <param name="now"></param>
    private void UpdateTimer(int now)
    {
      lock (syncRoot)
      {
        if (0 < wallTimes.Count)
        {
          // timer not empty
          int delay = wallTimes.Values.Min(wallTime => unchecked(wallTime - now));
          if (0 >= delay)
          {
            // An expiry that is already due is handled at once on the calling thread; Monitor
            // locks are re-entrant, so the callback can take syncRoot again.
            TimeoutCallback(null);
          }
          else
          {
            // positive timeout
            if (null == timer)
            {
              // Timeout.Infinite as the period makes the timer fire only once; every later
              // schedule goes through Change.
              timer = new Timer(TimeoutCallback, null, delay, Timeout.Infinite);
            }
            else
            {
              timer.Change(delay, Timeout.Infinite);
            }
          }
        }
      }
    }

    /// <summary>
    /// Timer Callback
    /// </summary>
    /// <param name="state"></param>
    private void TimeoutCallback(object state)
    {
      int now = Now();
      List<T> findItemsTimeout;
      lock (syncRoot)
      {
        // Collects the due keys into a list so that the removals below do not change the
        // dictionary while it is being enumerated.
        findItemsTimeout = wallTimes.Where(keyValuePair => unchecked(keyValuePair.Value - now) <= 0).Select((keyValuePair) => keyValuePair.Key).ToList();
      }
      int removedCount = 0;
      foreach (var item in findItemsTimeout)
      {
        lock (syncRoot)
        {
          int wallTime;
          if (!wallTimes.TryGetValue(item, out wallTime) || unchecked(wallTime - now) > 0)
          {
            continue;
          }
          removedCount++;
          // Remove from hashSet and Dictionary, with lock(syncRoot) to guarantee atomicity
          // Item not yet removed: done in parallel
          hashSet.Remove(item);
          wallTimes.Remove(item);
        }
        // Inform if subscribed
        if (null != ItemRemoved)
        {
          ItemRemoved(item);
        }
      }
      // Inform if subscribed
      if (0 < removedCount && null != ItemsRemoved)
      {
        // Raised once per pass, and only when at least one item expired.
        ItemsRemoved();
      }
      // Update timer, based on new wallTime
      UpdateTimer(now);
    }

    /// <summary>
    /// Compute the elapsed time in ms from stopwatch
    /// </summary>
    /// <returns></returns>
    private int Now()
    {
      // Multiplying by 1000 before dividing keeps sub-second precision: with a frequency of
      // 10,000,000 and a timestamp of 25,000,000, the result is 2500 ms.
      return (int)(1000L * Stopwatch.GetTimestamp() / Stopwatch.Frequency);
    }
  }
}
