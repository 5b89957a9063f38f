namespace DBConverterOAE.Class
{
    /// <summary>
    /// Class for saving const values.
    /// </summary>
    internal class Constants
    {
        #region Constants

        /// <summary>
        /// Gets the error code of the Access error "Table not found".
        /// </summary>
        public static uint AccessErrorNotExistTable { get; } = 0x80040E37;

        /// <summary>
        /// Gets the max log files.
        /// </summary>
        public static int MaxLogFiles { get; } = 2;
        #endregion
    }
}
