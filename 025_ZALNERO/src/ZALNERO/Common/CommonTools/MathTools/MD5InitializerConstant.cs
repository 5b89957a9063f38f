/*
 * Holds the four standard 32-bit MD5 initial state words; the uint base lets values above
 * Int32.MaxValue, such as B, fit.
 */
namespace ZALNERO.Common.CommonTools.MathTools
{
    /// <summary>
    /// MD5 initializer constants
    /// There are 4 default initializer constants.
    /// Each one also affects the initializer state vector.
    /// </summary>
    public enum MD5InitializerConstant : uint
    {
        A = 0x67452301, // 0
        B = 0xEFCDAB89, // 1
        C = 0x98BADCFE, // 2
        D = 0x10325476, // 3
    };
}
