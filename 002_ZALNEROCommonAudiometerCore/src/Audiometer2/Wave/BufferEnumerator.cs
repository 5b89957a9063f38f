/*
 * Steps through a sequence of buffer-filling actions, one per Read, and zero-fills the buffer when
 * the sequence ends or yields null.
 */
namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave
{
    using System;
    using System.Collections.Generic;
    using CommonTools.MarshalTools;

    internal class BufferEnumerator
    {
        private readonly Func<IEnumerable<Action<byte[]>>> readAllFunc;

        private IEnumerator<Action<byte[]>> bufferEnumerator;

        public BufferEnumerator(Func<IEnumerable<Action<byte[]>>> readAllFunc)
        {
            this.readAllFunc = readAllFunc;
        }

        public bool IsCreated => bufferEnumerator != null;

        /// <summary>
        /// Disposes any running sequence and starts a new one from readAllFunc, so reading restarts
        /// from its beginning.
        /// </summary>
        public void Create()
        {
            if (bufferEnumerator != null)
            {
                bufferEnumerator.Dispose();
            }

            bufferEnumerator = readAllFunc().GetEnumerator();
        }

        public void Clear()
        {
            if (bufferEnumerator != null)
            {
                bufferEnumerator.Dispose();
            }

            bufferEnumerator = null;
        }

        /// <summary>
        /// Assumes Create has run; DualStreamBuffer.Read checks IsCreated first. Exceptions thrown
        /// while the sequence runs surface here from MoveNext.
        /// </summary>
        public void Read(byte[] buffer)
        {
            if (!bufferEnumerator.MoveNext())
            {
                clearAction(buffer);
                return;
            }

            var current = bufferEnumerator.Current;
            if (current == null)
            {
                clearAction(buffer);
                return;
            }

            current(buffer);
        }

        private static readonly Action<byte[]> clearAction = bytes => bytes.SetToZero();
    }
}
