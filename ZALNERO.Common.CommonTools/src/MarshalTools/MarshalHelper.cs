/*
 * Moves raw bytes between byte arrays, sample arrays and marshalled structures.
 */
using System;
using System.Runtime.InteropServices;

namespace ZALNERO.Common.CommonTools.MarshalTools
{
    public static class MarshalHelper
    {
        /// <summary>
        /// Copies byteCount bytes from source into the 16-bit samples of destination, in machine
        /// byte order.
        /// </summary>
        public static void Copy(short[] destination, byte[] source, int byteCount)
        {
            Buffer.BlockCopy(source, 0, destination, 0, byteCount);
        }

        public static void SetToZero(this byte[] buffer)
        {
            Array.Clear(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Fills a structure from its marshalled layout at the start of data; data must hold at
        /// least the structure's marshalled size.
        /// </summary>
        public static T ReadStructure<T>(byte[] data) where T : struct
        {
            int size = Marshal.SizeOf<T>();
            if (data == null || data.Length < size)
                throw new ArgumentException($"{typeof(T).Name} needs {size} bytes.", nameof(data));
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }
        }

        public static byte[] WriteStructure<T>(T structure) where T : struct
        {
            var data = new byte[Marshal.SizeOf<T>()];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return data;
        }
    }
}
