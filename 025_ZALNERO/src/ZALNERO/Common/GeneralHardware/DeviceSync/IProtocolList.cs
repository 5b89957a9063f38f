/*
 * Backs up protocols to a named file and restores them from one.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    public interface IProtocolList
    {
        void BackupProtocols(string fileName);

        void RestoreProtocols(string fileName);
    }
}
