using System.Collections.ObjectModel;
using Microsoft.Win32;
using ShellLib;

namespace SelneRen.Gardadex.CDKey
{
    /// <summary>
    /// The CD keys stored for this user: one registry subkey each, under the program's CDKeys key,
    /// holding the values cdkey and time_since_last_update.
    /// </summary>
    public class CDKeys
    {
        private static RegistryKey regKey = null;
        private static ObservableCollection<CDKeyObject> keys = null;

        /// <summary>
        /// HKEY_CURRENT_USER\Software\SelneRen\&lt;BrandedProgramName&gt;\CDKeys, opened writable.
        /// </summary>
        public static RegistryKey RegKey
        {
            get
            {
                if (regKey == null)
                {
                    regKey = Registry.CurrentUser.CreateSubKey("Software\\SelneRen\\" + Globals.BrandedProgramName + "\\CDKeys");
                }
                return regKey;
            }
        }

        /// <summary>
        /// Every stored key, read from the registry on first use.
        /// </summary>
        public static ObservableCollection<CDKeyObject> Keys
        {
            get
            {
                if (keys == null)
                {
                    keys = new ObservableCollection<CDKeyObject>();
                    foreach (string name in RegKey.GetSubKeyNames())
                    {
                        keys.Add(new CDKeyObject(name));
                    }
                }
                return keys;
            }
        }

        public static bool RegistryKeyContainsSubKey(string name)
        {
            if (name == null)
            {
                return false;
            }
            using (RegistryKey subKey = RegKey.OpenSubKey(name))
            {
                return subKey != null;
            }
        }

        /// <summary>
        /// name itself when it is free, else name with the first free number after it.
        /// </summary>
        public static string GetAvailableName(string name)
        {
            if (!RegistryKeyContainsSubKey(name))
            {
                return name;
            }
            int number = 2;
            while (RegistryKeyContainsSubKey(name + " " + number))
            {
                number++;
            }
            return name + " " + number;
        }

        /// <summary>
        /// Stores a key under name (a free name when none is given) and adds it to Keys.
        /// </summary>
        public static CDKeyObject GenerateKey(string name, string key1, string key2)
        {
            if (name == null || name.Length == 0)
            {
                name = GetAvailableName("CD Key");
            }
            // Read the stored keys before this one is written, so it is listed once.
            ObservableCollection<CDKeyObject> stored = Keys;
            using (RegistryKey subKey = RegKey.CreateSubKey(name))
            {
                subKey.SetValue("cdkey", key1);
                subKey.SetValue("time_since_last_update", key2);
            }
            CDKeyObject cdKeyObject = new CDKeyObject(name, key1, key2);
            stored.Add(cdKeyObject);
            return cdKeyObject;
        }

        public static bool DeleteKey(CDKeyObject cdKeyObject)
        {
            if (!RegistryKeyContainsSubKey(cdKeyObject.KeyName))
            {
                return false;
            }
            RegKey.DeleteSubKeyTree(cdKeyObject.KeyName);
            Keys.Remove(cdKeyObject);
            return true;
        }
    }
}
