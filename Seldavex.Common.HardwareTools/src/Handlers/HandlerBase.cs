/*
 * Wraps one value in a type of its own, so that a container can hand it to constructors by type;
 * it converts back to the value wherever the value is needed.
 */
namespace Seldavex.Common.HardwareTools.Handlers
{
    public abstract class HandlerBase<T>
    {
        protected HandlerBase(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public static implicit operator T(HandlerBase<T> handler) => handler.Value;

        public override string ToString() => Value?.ToString();
    }
}
