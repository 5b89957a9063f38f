/*
 * The traffic of a command channel as codes and parameter bytes, for loggers.
 */
using System;

namespace ZALNERO.Common.StandardCommunication
{
    public interface ICommunicationTrace
    {
        event Action<ushort, byte[]> CommandSent;

        event Action<ushort, byte[]> EventReceived;
    }
}
