/*
 * A combined session exposes its protocol name, creation date and side, reads back its sessions,
 * and processes data against an IDeviceSync for a chosen side.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System;
    using System.Collections.Generic;

    public interface ICombinedSession
    {
        string ProtocolName { get; }

        DateTime CreateDate { get; }

        IEnumerable<ISession> ReadSessions();

        Side Side { get; }

        void ProcessData(IDeviceSync device,Side side);
    }
}
