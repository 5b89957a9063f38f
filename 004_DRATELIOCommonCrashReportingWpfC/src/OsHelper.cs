using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace DRATELIO.Common.CrashReporting.Wpf.Classes
{
    internal static class OsHelper
    {
        public static string GetWindowsVersion()
        {
            string bitness;
            try
            {
                bitness = IsOs64Bit() ? "64" : "32";
            }
            catch
            {
                bitness = "32/64 bit (indeterminate)";
            }

            var windowsInformationVersion = new Version();

            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
            using (var results = searcher.Get())
            using (var windowsInformation = results
                .Cast<ManagementObject>()
                .FirstOrDefault())
            {
                try
                {
                    if (windowsInformation != null)
                    {
                        windowsInformationVersion = Version.Parse(windowsInformation.Properties["Version"].Value.ToString());
                    }
                }
                catch
                {
                    //Do nothing. Do not re-throw. We only want to return the OS name and version if we can
                }
            }
            switch (windowsInformationVersion.Major)
            {
                case 5:
                    switch (windowsInformationVersion.Minor)
                    {
                        case 0:
                            return string.Format("Windows 2000 {0} {1} version {2}", Environment.OSVersion.ServicePack, bitness, windowsInformationVersion);
                        case 1:
                            return string.Format("Windows XP {0} {1} version {2}", Environment.OSVersion.ServicePack, bitness, windowsInformationVersion);
                    }

                    break;
                case 6:
                    switch (windowsInformationVersion.Minor)
                    {
                        case 0:
                            return string.Format("Windows Vista {0} {1} bit version {2}", Environment.OSVersion.ServicePack, bitness, windowsInformationVersion);
                        case 1:
                            return string.Format("Windows 7 {0} {1} bit version {2}", Environment.OSVersion.ServicePack, bitness, windowsInformationVersion);
                        case 2:
                            return string.Format("Windows 8 {0} {1} bit version {2}", Environment.OSVersion.ServicePack, bitness, windowsInformationVersion);
                        case 3:
                            return string.Format("Windows 8.1 {0} {1} bit version {2}", Environment.OSVersion.ServicePack, bitness, windowsInformationVersion);
                    }

                    break;
                case 10:
                    return string.Format("Windows 10 {0} {1} bit version {2}", Environment.OSVersion.ServicePack, bitness, windowsInformationVersion);
            }

            return Properties.Strings.UnknownWindowsVersion;
        }

        /// <summary>
        ///     Determines whether the underlying OS is 64-bit, also when the
        ///     application itself is 32-bit.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if the underlying OS/processor is 64-bit even if the
        ///     application is 32-bit; otherwise; <c>false</c>.
        /// </returns>
        private static bool IsOs64Bit()
        {
            if (IntPtr.Size == 8)
                return true;

            if (IntPtr.Size == 4)
                return Is32BitProcessOn64BitProcessor();

            return false;
        }

        /// <summary>
        ///     Determines whether the specified process is 32-bit process running on a 64-
        ///     bit processor and architecture.
        /// </summary>
        /// <returns> <c>true</c> if the process is executing on a 64-bit processor and architecture, but is a 32-bit application; otherwise <c>false</c>. </returns>
        /// <remarks>
        ///     Uses an API introduced in XP SP2, returns false if the method or the Kernel32 DLL is not available.
        /// </remarks>
        private static bool Is32BitProcessOn64BitProcessor()
        {
            var fnDelegate = GetIsWow64ProcessDelegate();

            if (fnDelegate == null)
                return false;

            var retVal = fnDelegate(Process.GetCurrentProcess().Handle, out var isWow64);

            if (!retVal)
                return false;

            return isWow64;
        }

        private static IsWow64ProcessDelegate GetIsWow64ProcessDelegate()
        {
            var handle = NativeMethods.LoadLibrary("kernel32");

            if (handle == IntPtr.Zero)
                return null;

            // delegate not found will return NULL
            var fnPtr = NativeMethods.GetProcAddress(handle, "IsWow64Process");

            return fnPtr == IntPtr.Zero
                ? null
                : (IsWow64ProcessDelegate)Marshal.GetDelegateForFunctionPointer(fnPtr, typeof(IsWow64ProcessDelegate));
        }

        [return: MarshalAs(UnmanagedType.Bool)]
        private delegate bool IsWow64ProcessDelegate([In] IntPtr handle, [Out] out bool isWow64Process);
    }

    internal static class NativeMethods
    {
        /// <summary>
        ///     Loads the specified module into the address space of the calling process
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <returns>If the function succeeds, the return value is a handle to the module.</returns>
        [DllImport("kernel32", SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string libraryName);

        /// <summary>
        ///     Gets the address of an exported function
        /// </summary>
        /// <param name="hwnd">Handle of the module.</param>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <returns>returns the address of an exported function</returns>
        [DllImport("kernel32", SetLastError = true)]
        internal static extern IntPtr GetProcAddress(IntPtr hwnd, string procedureName);
    }
}
