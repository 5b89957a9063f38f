/// <summary>
/// Stimulus type of the AbrStimulation.
/// </summary>
namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Classes of another stimulus types.
    /// </summary>
    public enum AbrStimulusType
    {
        /// <summary>
        /// Default.
        /// </summary>
        None,

        /// <summary>
        /// Click.
        /// </summary>
        Click,

        /// <summary>
        /// Test of-ce-chirp.
        /// </summary>
        CeChirp,

        /// <summary>
        /// Test of-chirp-high-low.
        /// </summary>
        CeChirpHighLow,
    }
}
