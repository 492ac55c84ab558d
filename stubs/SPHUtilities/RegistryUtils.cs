// Stand-in for the registry part of the SPHUtilities utility library, which no package registry
// serves: only the members that UNI_Config calls, working on Microsoft.Win32.Registry.
using System;
using Microsoft.Win32;

namespace SPHUtilities
{
    public static class RegistryUtils
    {
        public static bool CheckIfSubKeyExists(RegistryKey rootKey, string subKey)
        {
            using (RegistryKey key = rootKey.OpenSubKey(subKey))
            {
                return key != null;
            }
        }

        public static bool CheckIfValueExists(RegistryKey rootKey, string subKey, string valueName)
        {
            using (RegistryKey key = rootKey.OpenSubKey(subKey))
            {
                return key != null && key.GetValue(valueName) != null;
            }
        }

        /// <summary>
        /// The value names of the subkey; none when the subkey is missing.
        /// </summary>
        public static string[] GetValueNames(RegistryKey rootKey, string subKey)
        {
            using (RegistryKey key = rootKey.OpenSubKey(subKey))
            {
                return key == null ? new string[0] : key.GetValueNames();
            }
        }

        /// <summary>
        /// Writes the value, creating the subkey when it is missing.
        /// </summary>
        public static bool Write_Registry_Value(RegistryKey rootKey, string subKey, string valueName, object value)
        {
            using (RegistryKey key = rootKey.CreateSubKey(subKey))
            {
                key.SetValue(valueName, value);
            }
            return true;
        }

        /// <summary>
        /// Reads a value from a full key path such as "HKEY_LOCAL_MACHINE\SOFTWARE\...". A missing
        /// key or value gives null.
        /// </summary>
        public static object Get_Registry_Value(string keyPath, string valueName)
        {
            return Get_Registry_Value(keyPath, valueName, false);
        }

        /// <summary>
        /// As the two-argument form, but a missing key or value throws when throwIfMissing is set.
        /// </summary>
        public static object Get_Registry_Value(string keyPath, string valueName, bool throwIfMissing)
        {
            object value = Registry.GetValue(keyPath, valueName, null);
            if (value == null && throwIfMissing)
                throw new ArgumentException("Wert '" + valueName + "' in '" + keyPath + "' wurde nicht gefunden");
            return value;
        }
    }
}
