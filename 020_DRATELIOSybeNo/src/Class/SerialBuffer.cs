/*
 * Reads an array front to back through a single Position cursor, returning fixed-size chunks,
 * chunks up to a separator, or chunks while a predicate holds. ChunksRead counts only non-empty
 * chunks. HasChunksLeft turns false once Position reaches the end.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using System.Linq;

  /// <summary>
  /// A general serial buffer implementation with basics chunk skipping, getting and an indicator if the buffer has been drained.
  /// </summary>
  public class SerialBuffer<T> where T : IEquatable<T>
  {
    private readonly T[] m_buffer;

    /// <summary>
    /// A null buffer becomes empty, so HasChunksLeft is false from the start.
    /// </summary>
    public SerialBuffer(T[] buffer) => m_buffer = buffer ?? new T[0];

    public int Position { get; private set; }
    public int ChunksRead { get; private set; }
    
    public bool HasChunksLeft => Position < m_buffer.Length;

    public bool Skip(int count)
    {
      // Position is not clamped and may pass the end, in which case HasChunksLeft stays false.
      Position += count;
      return HasChunksLeft;
    }

    public T[] GetChunk(int count)
    {
      // Near the end fewer items than count may come back. With 2 items left and count 5, the
      // chunk holds 2.
      T[] bytes = m_buffer.Skip(Position).Take(count).ToArray();
      Skip(bytes.Length);
      ChunksRead += bytes.Length == 0 ? 0 : 1;
      return bytes;
    }

    public T[] GetChunkUpTo(T separator, bool skipSeparator = true)
    {
      T[] bytes = GetChunkWhile(x => !x.Equals(separator));
      // With data 1,2,0,3 and separator 0, the chunk is {1,2} and Position ends at 3, just past
      // the separator.
      if (skipSeparator)
        Skip(1);
      return bytes;
    }

    public T[] GetChunkUpTo(T separator, System.Collections.Generic.IEqualityComparer<T> comparer, bool skipSeparator = true)
    {
      T[] bytes = GetChunkWhile(x => !comparer.Equals(x, separator));
      if (skipSeparator)
        Skip(1);
      return bytes;
    }

    public T[] GetChunkWhile(Predicate<T> continuationCriterion)
    {
      // Stops at the first item that fails the criterion, and that item stays unread.
      T[] bytes = m_buffer.Skip(Position).TakeWhile(x => continuationCriterion(x)).ToArray();
      Skip(bytes.Length);
      ChunksRead += bytes.Length == 0 ? 0 : 1;
      return bytes;
    }
  }
}
