/// <summary>
/// States of the test-ear.
/// </summary>
namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// States of the test-ear.
    /// </summary>
    public enum ConditionEnum
    {
        /// <summary>
        /// Undefined.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// Unaided hearing state.
        /// </summary>
        Unaided,

        /// <summary>
        /// Aided hearing state.
        /// </summary>
        Aided
    }
}
