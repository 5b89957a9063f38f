/*
 * Markers read by the layer that forwards these contracts to a remote device: a constant value may
 * be cached by the caller, a call may take longer than the default timeout, and a call on an object
 * that is no longer valid on the remote side may be ignored.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Attributes
{
    /// <summary>
    /// The value returned by the marked getter never changes for one instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class RemoteConstantAttribute : Attribute
    {
    }

    /// <summary>
    /// The marked call may run for up to <see cref="Timeout"/> milliseconds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class RemoteTimeoutAttribute : Attribute
    {
        public RemoteTimeoutAttribute(int timeout)
        {
            Timeout = timeout;
        }

        public int Timeout { get; }
    }

    /// <summary>
    /// The marked call is ignored, not failed, when its object is no longer valid remotely.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RemoteIgnoreInvalidObjectAttribute : Attribute
    {
    }
}
