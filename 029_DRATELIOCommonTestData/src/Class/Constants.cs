/*
 * Declares one shared byte constant, SerializationSeparator, for other code.
 */
namespace DRATELIO.Common.TestData.Class
{
    public static class Constants
    {
        public const byte SerializationSeparator = 0xC;
    }
}
