/*
 * Reports where this assembly's file lives, and its entry point ends its own process at once.
 */
using System.Diagnostics;
using System.Reflection;

namespace DRATELIO.Database.Noah
{
    public class Logo
    {
        public static string ExePath => Assembly.GetAssembly(typeof(Logo)).Location;

        static void Main(string[] args)
        {
            // Kill ends the process immediately, so no normal shutdown code runs.
            Process.GetCurrentProcess().Kill();
        }
    }
}
