/*
 * Reports hardware and firmware versions and names further versions, and ReadAdditionalVersion
 * reads each of those by name.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;
    using System.Collections.Generic;

    public interface IVersionInfo
    {
        Version HardwareVersion { get; }

        Version FirmwareVersion { get; }

        IEnumerable<string> AdditionalVersions { get; }

        Version ReadAdditionalVersion(string name);
    }
}
