/*
 * Offers Activate and StartRecord, plus SaveRecord, which takes a file name.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface ITesterRecorder
    {
        void Activate();

        void StartRecord();

        void SaveRecord(string filename);
    }
}
