/*
 * Manages the device data card. It formats the card, backs up to and restores from a directory,
 * reads and writes files by int id, creates a patient directory from a stream, lists file ids and
 * deletes patients or files. It also returns a directory listing as a stream, removes all clients,
 * returning an int, and resets the client id counter.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System.Collections.Generic;
    using System.IO;

    public interface IDataManagement
    {
        void FormatDataCard();

        void BackupData(string destinationDirectory);

        void RestoreData(string sourceDirectory);

        Stream ReadFile(int fileId);

        void WriteFile(Stream data, int fileId);

        int MakePatientDirectory(Stream data);

        string GetFileName(int fileId);

        IEnumerable<int> FileIds { get; }

        void DeletePatient(int fileId);

        void DeleteFile(int fileId);

        Stream Dir();

        int RemoveAllClients();

        void ResetClientIDCounter();
    }
}
