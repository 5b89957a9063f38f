/*
 * Reads and writes firmware images as streams, and reports versions both from the hardware and
 * from a given image.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System.IO;

    public interface IFirmware
    {
        Stream Read();

        void Write(Stream data);

        string VersionInHardware();

        string VersionInData(Stream data);
    }
}
