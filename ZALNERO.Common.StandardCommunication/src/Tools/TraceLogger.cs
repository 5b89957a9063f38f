/*
 * Writes the traffic of a command channel to System.Diagnostics.Trace while EnableLogging is set:
 * "name > 0300 010002" for a command with its parameter bytes, "name < 2505 02" for an event.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    public class TraceLogger
    {
        private readonly string name;
        private readonly ushort[] ignoredEvents;

        public TraceLogger(string name, ICommunicationTrace channel, Enum[] ignoredEvents)
        {
            this.name = name;
            this.ignoredEvents = ignoredEvents.Select(Convert.ToUInt16).ToArray();
            channel.CommandSent += (command, data) => Write(">", command, data);
            channel.EventReceived += (code, data) =>
            {
                if (!this.ignoredEvents.Contains(code))
                    Write("<", code, data);
            };
        }

        public bool EnableLogging { get; set; }

        private void Write(string direction, ushort code, byte[] data)
        {
            if (EnableLogging)
                Trace.WriteLine($"{name} {direction} {code:X4} {Convert.ToHexString(data)}");
        }
    }
}
