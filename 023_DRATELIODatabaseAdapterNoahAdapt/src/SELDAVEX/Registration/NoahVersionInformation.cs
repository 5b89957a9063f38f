/*
 * Works out which Noah engine version is installed. The constructor first looks in
 * HKEY_LOCAL_MACHINE for a Version value under the Wow6432Node path or the native path. Only if it
 * finds one does it ask the library for Noah properties and copy the server version, or failing
 * that the client version, into Major, Minor, BuildNumber and Revision. All four stay int.MinValue
 * when no installation is found or the lookup fails, and failures are logged instead of thrown.
 * VersionInfoFactory hands out instances through the adapter interface.
 */
using DRATELIO.Common.Logging.Enums;
using DRATELIO.SybeNo.Class;
using Microsoft.Win32;
using System;
using System.Linq;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Registration
{
    class NoahVersionInformation : DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.INoahVersionInformation
    {
        /// <summary>
        /// Major
        /// </summary>
        public int Major { get; private set; } = int.MinValue;

        /// <summary>
        /// Minor
        /// </summary>
        public int Minor { get; private set; } = int.MinValue;

        /// <summary>
        /// Revision
        /// </summary>
        public int Revision { get; private set; } = int.MinValue;

        /// <summary>
        /// BuildNumber
        /// </summary>
        public int BuildNumber { get; private set; } = int.MinValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public NoahVersionInformation()
        {
            // Both steps handle their own errors, so construction does not throw. If nothing is
            // found, the version parts keep their int.MinValue defaults and IsNoahEngine4 is
            // false.
            bool isNoah4Engine = this.CheckRegistryForNoah4Engine();
            if (isNoah4Engine)
            {
                this.GetNoah4VersionInformation();
            }
        }

        /// <summary>
        /// Registry key containers Noah version
        /// </summary>
        /// <param name="path">key path</param>
        /// <returns>Noah version</returns>
        protected virtual string GetVersionString(string path)
        {
            try
            {
                // Opens the key read-only. A missing key returns null. A non-string Version value
                // makes the cast throw, which is logged and also returns null. Being protected
                // virtual, this method lets a subclass supply version strings without touching the
                // registry.
                RegistryKey key = Registry.LocalMachine;
                using (RegistryKey editKeyPath = key.OpenSubKey(path, false))
                {
                    if (editKeyPath != null)
                    {
                        return (String)editKeyPath.GetValue("Version");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.ERROR, typeof(NoahVersionInformation), "GetVersionString -> An exception occurs while getting Noah version from registry.", ex,
                    "GetVersionString", "C:\\Azure-Build-Agent\\_work\\67\\s\\SharedLibraries\\NoahAdapter\\SELDAVEX\\Registration\\NoahVersionInformation.cs", 60);
            }
            return null;
        }

        /// <summary>
        /// Check registry for noah4 engine
        /// </summary>
        /// <returns>exists noah4 module in registry</returns>
        private bool CheckRegistryForNoah4Engine()
        {
            bool isNoahValid = false;
            try
            {
                // A Version value under either path counts as an installation. Its text is not
                // parsed; only its presence matters.
                var noah4Version = this.GetVersionString(@"SOFTWARE\Wow6432Node\HIMSA\Installationinfo\Noah\v4");
                var noah4VersionOnSystem32 = this.GetVersionString(@"SOFTWARE\HIMSA\Installationinfo\Noah\v4");

                isNoahValid = noah4Version != null || noah4VersionOnSystem32 != null;
            }
            catch
            {
            }
            return isNoahValid;
        }

        /// <summary>
        /// Get noah4 version informatin
        /// </summary>
        private void GetNoah4VersionInformation()
        {
            try
            {
                Himsa.Noah.Modules.NoahProperties nProp = Himsa.Noah.Modules.ModuleAPI.GetNoahProperties();

                var v = nProp.ServerVersion;
                var v2 = nProp.ClientVersion;
                // The server version takes priority, and the client version is used only when the
                // server version is null.
                var currentType = v ?? v2;

                if (currentType != null)
                {
                    Major = currentType.FileMajorPart;
                    Minor = currentType.FileMinorPart;
                    BuildNumber = currentType.FileBuildPart;
                    Revision = currentType.FilePrivatePart;
                }
                else
                {
                    MessageLogger.Log(LogLevel.ERROR, typeof(NoahVersionInformation), "GetNoah4VersionInformation -> An error occurs while getting Noah version.", null,
                        "GetNoah4VersionInformation", "C:\\Azure-Build-Agent\\_work\\67\\s\\SharedLibraries\\NoahAdapter\\SELDAVEX\\Registration\\NoahVersionInformation.cs", 114);
                }
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.ERROR, typeof(NoahVersionInformation), "GetNoah4VersionInformation -> An error occurs while getting Noah properties.", ex,
                    "GetNoah4VersionInformation", "C:\\Azure-Build-Agent\\_work\\67\\s\\SharedLibraries\\NoahAdapter\\SELDAVEX\\Registration\\NoahVersionInformation.cs", 119);
            }
        }

        /// <summary>
        /// IsNoahEngine4
        /// </summary>
        public bool IsNoahEngine4
        {
            get
            {
                return Major == 4;
            }
        }
    }

    public static class VersionInfoFactory
    {
        /// <summary>
        /// Each call builds a new instance, so the registry and library lookups run again every
        /// time.
        /// </summary>
        public static DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces.INoahVersionInformation Create()
        {
            return new NoahVersionInformation();
        }
    }
}
