/*
 * Reads and writes byte blocks addressed by slot number, and the optional callback receives int
 * progress values while a transfer runs.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IDataBlocks
    {
        byte[] GetBlock(int slot, int length, Action<int> procentDone=null);

        void SetBlock(int slot, byte[] data, Action<int> procentDone=null);
    }
}
