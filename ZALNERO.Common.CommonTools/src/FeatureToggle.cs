/*
 * Switches optional behaviour, such as communication logging, on by name. A feature is on when the
 * application context switch of that name is set to true (AppContext.SetSwitch, or a
 * RuntimeHostConfigurationOption in the program's project); it is off otherwise.
 */
using System;

namespace ZALNERO.Common.CommonTools
{
    public static class FeatureToggle
    {
        public static bool FeatureEnabled(string name)
        {
            return AppContext.TryGetSwitch(name, out bool enabled) && enabled;
        }
    }
}
