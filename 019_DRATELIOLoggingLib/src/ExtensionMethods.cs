/*
 * Maps a log level to the prompt image shown with it. Debug and Info give Information, Error and
 * Fatal give Error, and Warn gives Warning.
 */
using DRATELIO.SybeNo.Enums;

namespace DRATELIO.LoggingLib
{
    /// <summary>
    /// This class provides the extension methods of data types.
    /// </summary>
    public static class ExtensionMethods
    {
        #region Public Methods

        /// <summary>
        /// Converts a <see cref="LevelEnum"/> to a <see cref="PromptImage"/>.
        /// </summary>
        /// <param name="level">Specify the <see cref="LevelEnum"/> to convert.</param>
        /// <returns>Returns the <see cref="PromptImage"/> that corresponds to the <see cref="LevelEnum"/>.</returns>
        public static PromptImage ToImage(this LevelEnum level)
        {
            switch (level)
            {
                case LevelEnum.Debug:
                case LevelEnum.Info:
                    return PromptImage.Information;

                case LevelEnum.Error:
                case LevelEnum.Fatal:
                    return PromptImage.Error;

                case LevelEnum.Warn:
                    return PromptImage.Warning;

                // None and any value outside the enum land here and give PromptImage.None, so a
                // cast integer never throws.
                default:
                    return PromptImage.None;
            }
        }

        #endregion Public Methods
    }
}
