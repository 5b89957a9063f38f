/*
 * Matches USB device paths against a fixed set of vendor and product id pairs. The constructor
 * splits each packed 32-bit id into two 16-bit halves, and MatchesAny reads the four hex digits
 * after "vid_" and "pid_" in a path and compares them with every pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALNERO.Common.UsbCommunication
{
    class VidPidList
    {
        private readonly Tuple<UInt16, UInt16>[] vidPidList;

        public VidPidList(IEnumerable<uint> vidPidList)
        {
            // Example: 0x12345678 becomes vendor 0x1234 and product 0x5678.
            this.vidPidList = vidPidList.Select(id=>new Tuple<UInt16,UInt16>((UInt16)(id>>16),(UInt16)(id&0xFFFF))).ToArray();
        }

        public bool MatchesAny(string devicePath)
        {
            return this.vidPidList.Any(tuple => GetVid(devicePath)==tuple.Item1 && GetPid(devicePath)==tuple.Item2);
        }

        static UInt16 GetVid(string path)
        {
            Int32 vidIndex = path.IndexOf("vid_", StringComparison.OrdinalIgnoreCase);
            if (vidIndex < 0)
            {
                // A path without "vid_" yields 0, so it only matches a pair whose vendor half is
                // 0.
                return 0;
            }
            // Fewer than four characters after the marker makes Substring throw, and non-hex text
            // makes Convert throw.
            return Convert.ToUInt16(path.Substring(vidIndex + 4, 4), 16);
        }

        static UInt16 GetPid(string path)
        {
            Int32 pidIndex = path.IndexOf("pid_", StringComparison.OrdinalIgnoreCase);
            if (pidIndex < 0)
            {
                return 0;
            }
            return Convert.ToUInt16(path.Substring(pidIndex + 4, 4), 16);
        }
    }
}
