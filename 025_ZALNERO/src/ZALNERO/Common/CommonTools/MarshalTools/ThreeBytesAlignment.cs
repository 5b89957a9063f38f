/*
 * Three-byte padding block for interop layouts: sequential layout with Pack = 1 keeps its three
 * byte fields adjacent, so embedding it in a marshalled struct adds exactly three bytes.
 */
using System.Runtime.InteropServices;

namespace ZALNERO.Common.CommonTools.MarshalTools
{
    /// <summary>
    /// When using interop. This can be used as an alignment for 3 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public readonly struct ThreeBytesAlignment
    {
#pragma warning disable 169 // Ignore unused private variable.
        // This struct is used to make alignment.
        readonly byte Alignment1;
        readonly byte Alignment2;
        readonly byte Alignment3;
#pragma warning restore
    }
}
