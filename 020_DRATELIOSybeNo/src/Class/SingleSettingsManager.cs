/*
 * Loads one XML-serialized settings object of type T when constructed and writes it back on
 * demand, using either a machine-wide settings.xml or a per-user usersettings.xml, chosen once by
 * allUsers. The constructor builds the serializer and calls LoadSettingsFile. That method first
 * runs CreateDefaultSettingsFile, which writes a default T if no file exists, then deserializes
 * the file and calls Migrate on the result. Get and TryGet hand out the loaded object or a value
 * found through it, and Save() writes the loaded object back. Failures are logged through the
 * optional logger and rethrown only when ThrowsOnError is set.
 */
using System;
using System.Linq;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.SybeNo.Class
{
    /// <summary>
    /// Class for loading and saving settings of an application.
    /// Settings are stored either in the current user's profile or in the common application data directory.
    /// </summary>
    /// <typeparam name="T">Settings class where all settings are defined.</typeparam>
    public class SingleSettingsManager<T> where T : IMigratable, new()
    {
        private readonly T m_settings;
        private readonly System.Xml.Serialization.XmlSerializer m_settingsSerializer;
        private readonly bool m_allUsers;

        public SingleSettingsManager(bool allUsers, Common.Logging.Interface.ILogger logger = null,
            bool throwsOnError = false)
            : this(ApplicationInfo.PathFriendlyName, allUsers, logger, throwsOnError)
        {
        }

        public SingleSettingsManager(string directoryName, bool allUsers, Common.Logging.Interface.ILogger logger = null,
            bool throwsOnError = false)
        {
            // All fields and properties are assigned before LoadSettingsFile runs, because
            // loading, creating the default file and saving all read Logger, ThrowsOnError,
            // m_allUsers and the serializer.
            DirectoryName = directoryName;
            Logger = logger;
            ThrowsOnError = throwsOnError;
            m_allUsers = allUsers;

            m_settingsSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            m_settings = LoadSettingsFile();
        }

        public Common.Logging.Interface.ILogger Logger { get; }

        public bool ThrowsOnError { get; }

        /// <summary>
        /// Subdirectory name under %APPDATA% where setting file for the current user is stored.
        /// </summary>
        public string DirectoryName { get; }

        /// <summary>
        /// With DirectoryName "MyApp" this resolves to CommonApplicationData, then the
        /// DirectoryNames.Dratelio folder, then MyApp; CurrentUserDirectory differs only in
        /// starting from ApplicationData.
        /// </summary>
        public string AllUsersDirectory => System.IO.Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), DirectoryNames.Dratelio,
            DirectoryName);

        /// <summary>
        /// Directory under %APPDATA% where setting file is stored.
        /// </summary>
        public string CurrentUserDirectory => System.IO.Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), DirectoryNames.Dratelio,
            DirectoryName);

        /// <summary>
        /// Full filename under %CommonAppData% of settings file.
        /// </summary>
        public string AllUsersFilename => string.Concat(AllUsersDirectory, System.IO.Path.DirectorySeparatorChar, "settings.xml");

        /// <summary>
        /// Full filename under %APPDATA% of settings file.
        /// </summary>
        public string CurrentUserFilename => string.Concat(CurrentUserDirectory, System.IO.Path.DirectorySeparatorChar,
            "usersettings.xml");

        private T LoadSettingsFile()
        {
            // If file is not found, then create default settings file
            CreateDefaultSettingsFile();
            try
            {
                // If the file is still missing or unreadable, for example because creating the
                // default failed without throwing, the exception is caught below.
                using var xr = System.Xml.XmlReader.Create(m_allUsers ? AllUsersFilename : CurrentUserFilename);
                var settings = (T)m_settingsSerializer.Deserialize(xr);
                settings.Migrate();
                return settings;
            }
            catch (Exception ex)
            {
                // With ThrowsOnError false, a corrupt file yields new T() without Migrate, and the
                // bad file stays on disk until the next Save() overwrites it with these defaults.
                Logger?.LogFatalError(typeof(SingleSettingsManager<T>),
                    "Failed to load settings file. Using default settings instead.", ex);
                if (ThrowsOnError)
                {
                    throw;
                }
            }

            return new T();
        }

        private void CreateDefaultSettingsFile()
        {
            try
            {
                if (!System.IO.Directory.Exists(m_allUsers ? AllUsersDirectory : CurrentUserDirectory))
                {
                    System.IO.Directory.CreateDirectory(m_allUsers ? AllUsersDirectory : CurrentUserDirectory);
                }

                // Only a missing file triggers a default; an existing file, even an empty or
                // invalid one, is kept and left for the load step to reject.
                if (!System.IO.File.Exists(m_allUsers ? AllUsersFilename : CurrentUserFilename))
                {
                    Save(new T());
                }
            }
            catch (Exception ex)
            {
                Logger?.LogFatalError(typeof(SingleSettingsManager<T>),
                    "SingleSettingsManager -> CreateDefaultSettingsFile failed", ex);
                if (ThrowsOnError)
                {
                    throw;
                }
            }
        }

        public void Save()
        {
            Save(m_settings);
        }

        private void Save(T settings)
        {
            // Serializing into memory first means a serializer exception is raised before
            // WriteAllBytes, so a failed save does not truncate the existing file.
            using var ms = new System.IO.MemoryStream();
            using var sw = new System.IO.StreamWriter(ms, System.Text.Encoding.UTF8);
            try
            {
                m_settingsSerializer.Serialize(sw, settings);
                System.IO.File.WriteAllBytes(m_allUsers ? AllUsersFilename : CurrentUserFilename, ms.ToArray());
            }
            catch (Exception ex)
            {
                Logger?.LogFatalError(typeof(SingleSettingsManager<T>),
                    "SingleSettingsManager -> Save failed", ex);
                if (ThrowsOnError)
                {
                    throw;
                }
            }
        }

        public V Get<V>() where V : class, new()
        {
            var v = TryGet<V>();
            if (v != null)
            {
                return v;
            }

            // A type that TryGet cannot find produces this log entry on every call, since nothing
            // is cached.
            Logger?.LogFatalError(typeof(SingleSettingsManager<T>),
                $"Failed to find settings type {typeof(V)}. Using defaults instead.");
            if (ThrowsOnError)
            {
                throw new TypeAccessException($"Cannot access unknown settings type {typeof(V)}.");
            }

            // The fallback new V() is not attached to the loaded settings, so changes made to it
            // are not written by Save().
            return new V();
        }

        public V TryGet<V>() where V : class
        {
            // When the loaded object is itself a V, it is returned directly, and Save() persists
            // whatever the caller changes on it.
            if (m_settings is V rv)
            {
                return rv;
            }

            // Otherwise the first value yielded by GetPropertyValues<V> for the settings object is
            // used; if there is none, null is returned.
            var rm = m_settings.GetPropertyValues<V>().FirstOrDefault();
            if (rm != null)
            {
                return rm;
            }

            return null;
        }
    }
}
