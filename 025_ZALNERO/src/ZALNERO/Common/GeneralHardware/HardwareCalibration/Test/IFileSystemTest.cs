/*
 * Tests USB and internal flash storage and formats the internal flash.
 */
namespace ZALNERO.Common.GeneralHardware.HardwareCalibration.Test
{
    public interface IFileSystemTest
    {
        bool TestUsbFlashDrive();
        bool TestInternalFlash();
        void FormatInternalFlash();
    }
}
