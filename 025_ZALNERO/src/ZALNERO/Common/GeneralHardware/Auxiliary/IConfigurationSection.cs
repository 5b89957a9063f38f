/*
 * Carries a versioned configuration section as a raw byte array, read whole with GetData and
 * replaced whole with SetData.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IConfigurationSection
    {
        Version Version { get; }

        byte[] GetData();

        void SetData(byte[] data);
    }
}
