/*
 * Declares a generic one-argument delegate mapping a T value to TResult.
 */
namespace ZALNERO.Common.CommonTools.CollectionTools
{
    public delegate TResult Function<T, TResult>(T value);
}
