/*
 * Reads the hardware and firmware versions from the device (major, minor and build as three
 * ushorts). Without a connection both are null. The device reports no further versions.
 */
using System;
using System.Collections.Generic;
using Seldavex.Hardware.TeslaHardware.Communication;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware.Auxiliary;

namespace Seldavex.Hardware.TeslaHardware.Auxillary
{
    internal class VersionInfo : IVersionInfo
    {
        private readonly CommunicationHelper communicationHelper;

        public VersionInfo(CommunicationHelper communicationHelper)
        {
            this.communicationHelper = communicationHelper;
        }

        public Version HardwareVersion => ReadVersion(Command.GetHardwareVersion);

        public Version FirmwareVersion => ReadVersion(Command.GetFirmwareVersion);

        public IEnumerable<string> AdditionalVersions => new string[0];

        public Version ReadAdditionalVersion(string name) => null;

        private Version ReadVersion(Command command)
        {
            if (!communicationHelper.IsConnected)
                return null;

            byte[] data = communicationHelper.SendCommandGetData(command);
            return new Version(BitConverter.ToUInt16(data, 0), BitConverter.ToUInt16(data, 2), BitConverter.ToUInt16(data, 4));
        }
    }
}
