namespace DRATELIO.SybeNo.Interface
{
    /// <summary>
    /// Interface for application's settings manager.
    /// </summary>
    public interface ISettingsManager
    {
        /// <summary>
        /// Provides access to the settings of the specified type.
        /// </summary>
        /// <typeparam name="T">Type of settings class required.</typeparam>
        T Get<T>() where T : class, new();

        /// <summary>
        /// Save settings from the specified settings type, by serializing the object and overwriting the settings file.
        /// </summary>
        /// <typeparam name="T">Settings type whose content to write to the settings file.</typeparam>
        void Save<T>() where T : class, new();
    }
}
