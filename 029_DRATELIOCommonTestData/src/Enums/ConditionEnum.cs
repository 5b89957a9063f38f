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
        Aided,

        // Other names of the members above.
        Unspecified = Unaided,
        UnAided = Unaided,
        Normal = Unaided,
        Discomfort = Unaided,
        RIC = Aided,
        AttenuationActive = Aided,
        Unmasked = Aided
    }
}
