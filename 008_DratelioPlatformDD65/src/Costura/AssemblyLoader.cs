/*
 * Resolves assemblies that the runtime cannot find by serving them from resources embedded in the
 * executing assembly, as Costura.Fody does. Attach hooks ResolveAssembly into the current
 * AppDomain once. Each request is checked first against a cache of earlier failures, then against
 * assemblies already loaded, and only then looked up by lowercase name in tables that map to
 * resource names. Resources ending in .compressed are inflated into memory before loading, and a
 * matching symbols resource is loaded alongside when one exists. Names that cannot be served are
 * remembered, so later requests for them return null at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Failed request names, keyed by the full display name, so different versions are cached
        /// as separate keys. The lock is needed because resolve events can be raised from several
        /// threads.
        /// </summary>
        private static object nullCacheLock = new object();
        private static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        /// <summary>
        /// Keys are lowercase simple names, prefixed with a culture name for satellite assemblies.
        /// Some entries have no symbols entry and load without symbols.
        /// </summary>
        private static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        private static Dictionary<string, string> symbolNames = new Dictionary<string, string>();
        /// <summary>
        /// Zero until Attach first runs, then 1; it is changed only through Interlocked.
        /// </summary>
        private static int isAttached;

        /// <summary>
        /// Keys must stay lowercase because ReadFromEmbeddedResources lowercases the requested name
        /// before the lookup.
        /// </summary>
        static AssemblyLoader()
        {
            assemblyNames.Add("audiometercore", "costura.audiometercore.dll.compressed");
            symbolNames.Add("audiometercore", "costura.audiometercore.pdb.compressed");
            assemblyNames.Add("cdccommunication", "costura.cdccommunication.dll.compressed");
            symbolNames.Add("cdccommunication", "costura.cdccommunication.pdb.compressed");
            assemblyNames.Add("commontools", "costura.commontools.dll.compressed");
            symbolNames.Add("commontools", "costura.commontools.pdb.compressed");
            assemblyNames.Add("communicationtools", "costura.communicationtools.dll.compressed");
            symbolNames.Add("communicationtools", "costura.communicationtools.pdb.compressed");
            assemblyNames.Add("costura", "costura.costura.dll.compressed");
            assemblyNames.Add("dependencyinjectiontools", "costura.dependencyinjectiontools.dll.compressed");
            symbolNames.Add("dependencyinjectiontools", "costura.dependencyinjectiontools.pdb.compressed");
            assemblyNames.Add("seldavex.hardware.teslaapi", "costura.seldavex.hardware.teslaapi.dll.compressed");
            symbolNames.Add("seldavex.hardware.teslaapi", "costura.seldavex.hardware.teslaapi.pdb.compressed");
            assemblyNames.Add("generalhardware", "costura.generalhardware.dll.compressed");
            symbolNames.Add("generalhardware", "costura.generalhardware.pdb.compressed");
            assemblyNames.Add("hardwareinterfaces", "costura.hardwareinterfaces.dll.compressed");
            symbolNames.Add("hardwareinterfaces", "costura.hardwareinterfaces.pdb.compressed");
            assemblyNames.Add("hardwaretools", "costura.hardwaretools.dll.compressed");
            symbolNames.Add("hardwaretools", "costura.hardwaretools.pdb.compressed");
            assemblyNames.Add("sharpcompress", "costura.sharpcompress.dll.compressed");
            assemblyNames.Add("standardcommunication", "costura.standardcommunication.dll.compressed");
            symbolNames.Add("standardcommunication", "costura.standardcommunication.pdb.compressed");
            assemblyNames.Add("system.runtime.compilerservices.unsafe", "costura.system.runtime.compilerservices.unsafe.dll.compressed");
            assemblyNames.Add("teslahardware", "costura.teslahardware.dll.compressed");
            symbolNames.Add("teslahardware", "costura.teslahardware.pdb.compressed");
            assemblyNames.Add("unity.abstractions", "costura.unity.abstractions.dll.compressed");
            symbolNames.Add("unity.abstractions", "costura.unity.abstractions.pdb.compressed");
            assemblyNames.Add("unity.container", "costura.unity.container.dll.compressed");
            symbolNames.Add("unity.container", "costura.unity.container.pdb.compressed");
            assemblyNames.Add("xmlhelper", "costura.xmlhelper.dll.compressed");
            symbolNames.Add("xmlhelper", "costura.xmlhelper.pdb.compressed");
        }

        /// <summary>
        /// A null culture maps to the empty name, the same as the invariant culture, so neutral
        /// names compare equal either way.
        /// </summary>
        private static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Matches on simple name and culture only, case-insensitively, ignoring version and public
        /// key, and the first match wins. For example, a request for version 2.0 returns an already
        /// loaded 1.0 of the same name.
        /// </summary>
        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();
                if (!String.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                if (!String.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                return assembly;
            }

            return null;
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns 0.
        /// </summary>
        private static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int bytes;
            while ((bytes = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, bytes);
            }
        }

        /// <summary>
        /// A compressed resource is inflated fully into a MemoryStream that is rewound to the
        /// start, so the caller gets a seekable stream with a known Length; the resource and
        /// deflate streams are disposed on return. Any other name returns the raw resource stream,
        /// which is null when no such resource exists.
        /// </summary>
        private static Stream LoadStream(string fullName)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            if (fullName.EndsWith(".compressed"))
            {
                using (var gzipStream = currentAssembly.GetManifestResourceStream(fullName))
                using (var deflateStream = new DeflateStream(gzipStream, CompressionMode.Decompress))
                {
                    var memoryStream = new MemoryStream();
                    CopyTo(deflateStream, memoryStream);
                    memoryStream.Position = 0;
                    return memoryStream;
                }
            }

            return currentAssembly.GetManifestResourceStream(fullName);
        }

        /// <summary>
        /// Returns null when the name has no table entry, which callers treat as not embedded.
        /// </summary>
        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }
            return null;
        }

        private static byte[] ReadStream(Stream stream)
        {
            // Sizes the buffer from Length, which the MemoryStream from LoadStream supplies.
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // For example, name Foo with culture de becomes key de.foo, while a neutral request
            // stays foo.
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !String.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = requestedAssemblyName.CultureInfo.Name + "." + name;
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, name))
            {
                // With no assembly entry there is nothing to load, so the symbols table is never
                // consulted.
                if (stream == null)
                {
                    return null;
                }
                assemblyData = ReadStream(stream);
            }

            // Symbols are optional; without them the assembly is loaded from its bytes alone.
            using (var stream = LoadStream(symbolNames, name))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }
            return Assembly.Load(assemblyData);
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            // Only the cache check is locked, so two threads may still resolve the same name at
            // the same time.
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var requestedAssemblyName = new AssemblyName(e.Name);

            // Returning an already loaded match avoids loading a second copy from resources.
            var existingAssembly = ReadExistingAssembly(requestedAssemblyName);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);
            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // The name is recorded before the retargetable attempt, so it is cached as
                    // failed whatever that attempt returns.
                    nullCache[e.Name] = true;
                }

                if ((requestedAssemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    // This is needed to load retargetable assemblies
                    // In some cases it will fail, but discovery fails as well
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        public static void Attach()
        {
            // Exchange sets the flag and returns its old value, so only the first caller, even
            // among concurrent ones, subscribes the handler.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
