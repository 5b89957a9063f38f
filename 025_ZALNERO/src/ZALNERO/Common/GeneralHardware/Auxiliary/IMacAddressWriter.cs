/*
 * Reads the MAC address as bytes and writes a new one; the write also requires a Guid.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IMacAddressWriter
    {
		byte[] ReadMacAddress();

        void WriteMacAddress(Guid passGuid, byte[] address);
    }
}
