/*
 * Joins several test data items into one byte array for transfer.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Data.TestDataLib.Interface;

namespace DRATELIO.Data.TestDataLib.Class
{
    public static class Extensions
    {
        /// <summary>
        /// Each item's bytes are followed by the separator, the last item included. For example,
        /// items A and B give A, separator, B, separator, and an empty collection gives an empty
        /// array.
        /// </summary>
        public static byte[] ToBytes(this IEnumerable<ITestData> testDataCollection,
            byte separator = (byte) '¶')
        {
            IEnumerable<byte> result = new byte[0];
            foreach (var t in testDataCollection)
            {
                result = result.Concat(t.ToBytes()).Concat(new []{separator});
            }

            return result.ToArray();
        }
    }
}
