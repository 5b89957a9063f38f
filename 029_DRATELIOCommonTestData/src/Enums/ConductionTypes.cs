/// <summary>
/// Conduction of the "sound type"
/// </summary>
namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Identify the sound source at Free Field
    /// </summary>
    public enum ConductionTypes
    {
        /// <summary>
        /// Air conducted.
        /// </summary>
        AC,

        /// <summary>
        /// Bone conducted.
        /// </summary>
        BC,

        /// <summary>
        /// Free field.
        /// </summary>
        FF,

        /// <summary>
        /// Insert phone.
        /// </summary>
        IP,

        /// <summary>
        /// None.
        /// </summary>
        None
    }
}
