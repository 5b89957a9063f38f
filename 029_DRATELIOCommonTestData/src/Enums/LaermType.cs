/*
 * Defines three laerm kinds, numbered 0 to 2 in declared order.
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum LaermType
    {
        /// <summary>
        /// Value 0, so default(LaermType) is Laerm1.
        /// </summary>
        Laerm1,

        Laerm2,

        Laerm3
    }
}
