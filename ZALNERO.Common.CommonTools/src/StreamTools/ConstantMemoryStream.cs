/*
 * A read-only in-memory copy of the rest of a stream, taken once at construction, so the data can
 * be replayed and sought freely whatever the source stream does afterwards.
 */
using System.IO;

namespace ZALNERO.Common.CommonTools.StreamTools
{
    public class ConstantMemoryStream : MemoryStream
    {
        public ConstantMemoryStream(Stream source) : base(ReadAll(source), false)
        {
        }

        private static byte[] ReadAll(Stream source)
        {
            using (var copy = new MemoryStream())
            {
                source.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
