using Microsoft.Win32;

namespace DRATELIO.SybeNo.Wpf
{
    public class WindowsRegistry
    {
        /// <summary>
        /// Prüft die angeforderte Adresse im LocalMachine Bereich der Registry
        /// (zuerst 32 bit, dann 64 bit) nach dem angeforderten Wert.
        /// Wenn die Adresse nicht angegeben wird, ist das Ergebnis false.
        /// </summary>
        /// <param name="address">Adresse zum Registry Bereich unter LocalMachine.</param>
        /// <param name="name">Name des anzufordernden Wertes.</param>
        /// <returns>true, wenn der Wert verfügbar ist, sonst false.</returns>
        public static bool HasLocaleMachineSoftwareWow64ValueAt(string address, string name) =>
            !string.IsNullOrEmpty(GetLocaleMachineSoftwareWow64ValueFromName(address, name));

        /// <summary>
        /// Prüft das 32 bit Registry und danach das 64 bit Registry im LocalMachine Bereich
        /// nach dem angeforderten Wert. Wenn die Adresse nicht angegeben wird,
        /// wird ein leeres string zurückgegeben.
        /// </summary>
        /// <param name="address">Adresse zum Registry Bereich unter LocalMachine.</param>
        /// <param name="name">Name des anzufordernden Wertes.</param>
        /// <returns>Gibt den Wert zurück, wenn er vorhanden ist, sonst ein leeres string.</returns>
        public static string GetLocaleMachineSoftwareWow64ValueFromName(string address, string name)
        {
            if (string.IsNullOrEmpty(address))
            {
                return string.Empty;
            }

            RegistryKey machine32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            using (RegistryKey wow64_32 = machine32.OpenSubKey(address))
            {
                if (GetValueFromKey(name, wow64_32, out string result))
                {
                    return result;
                }
            }
            RegistryKey machine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

            using (RegistryKey wow64_64 = machine64.OpenSubKey(address, false))
            {
                if (wow64_64 != null)
                {
                    if (GetValueFromKey(name, wow64_64, out string result))
                    {
                        return result;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Prüft nach der Verfügbarkeit des Wertes am angefordeten Registry Schlüssel.
        /// </summary>
        /// <param name="name">Name des angeforderten Wertes.</param>
        /// <param name="key">Der Registry Schlüssel auf dem der angeforderte Wert gesucht wird.</param>
        /// <param name="result">Das Ergebnis der Anfrage.</param>
        /// <returns>true, wenn der Wert vorhanden ist, andernfalls false.</returns>
        public static bool GetValueFromKey(string name, RegistryKey key, out string result)
        {
            result = string.Empty;
            if (key != null)
            {
                result = key.GetValue(name)?.ToString() ?? string.Empty;
                if (!string.IsNullOrEmpty(result))
                {
                    key.Close();
                    return true;
                }
            }
            return false;
        }
    }
}
