namespace ZALNERO.Common.GeneralHardware.HitRem
{
    /// <summary>
    /// Interface to delete substitution data
    /// </summary>
    public interface ISubstitutionReferenceManager
    {
        /// <summary>
        /// Deletes all substitution reference data
        /// </summary>
        void DeleteSubstitutionReference();

        /// <summary>
        /// Deletes selected substitution reference data
        /// </summary>
        /// <param name="input">Reference Microphone</param>
        /// <param name="output">Speaker</param>
        void DeleteSubstitutionReference(InputTransducer input, OutputTransducer output);
    }
}
