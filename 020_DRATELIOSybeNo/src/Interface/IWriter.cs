namespace DRATELIO.SybeNo.Interface
{
    /// <summary>
    /// Writer interface that writes data into a target.
    /// </summary>
    public interface IWriter<in T>
    {
        /// <summary>
        /// Writes data to the specified target.
        /// </summary>
        /// <param name="target">Target to which to store data.</param>
        /// <returns>If writing succeeds.</returns>
        bool Write(T target);
    }
}
