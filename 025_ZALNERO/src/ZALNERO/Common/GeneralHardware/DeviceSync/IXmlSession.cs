/*
 * Describes a stored session by module, protocol name, creation date, side and result, with all of
 * those getters marked RemoteConstant. It also exposes test names and test data as string arrays,
 * raw bytes through Data, and a ClearCache call.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System;

    using ZALNERO.Common.GeneralHardware.Attributes;

    public interface IXmlSession
    {
        ModuleId ModuleId { [RemoteConstant] get; }

        string ProtocolName { [RemoteConstant] get; }

        DateTime CreateDate { [RemoteConstant] get; }

        Side Side { [RemoteConstant] get; }

        string Result { [RemoteConstant] get; }

        string [] TestNames { get; }

        string [] TestData { get; }

        void ClearCache();

        byte[] Data { get; }
    }
}
