/*
 * Represents one stored CD key as a named registry subkey under CDKeys.RegKey, keeping the subkey
 * name plus two values read from it. Equality and hashing use only the key value, so two objects
 * with the same key but different names count as equal. RenameKey moves the subkey through
 * RegistryUtilities, then re-adds the object to CDKeys.Keys and, when a main window exists and
 * showed this key, assigns it again as the current key.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ShellLib;
using SelneRen.Gardadex.Shell.Settings;
using SelneRen.Gardadex.CDKey;

namespace SelneRen.Gardadex.CDKey
{
    public class CDKeyObject
    {
        private String key;
        private String key2;
        private String keyName = "";

        /// <summary>
        /// Reads the "cdkey" and "time_since_last_update" values from the named subkey; a value
        /// that is absent becomes an empty string.
        /// </summary>
        public CDKeyObject(String keyName)
        {
            this.keyName = keyName;
            RegistryKey rk;
            rk = CDKeys.RegKey.OpenSubKey(keyName); /// Open theh key
            key = rk.GetValue("cdkey", "").ToString();
            key2 = rk.GetValue("time_since_last_update", "").ToString();
        }

        public CDKeyObject()
        { }

        public override int GetHashCode() {
            return key.GetHashCode();
        }

        /// <summary>
        /// Only the key value is compared, not the name; an object of any other type falls back to
        /// reference equality and so is never equal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is CDKeyObject) {
                CDKeyObject k = (CDKeyObject)obj;
                return k.key == key;
            } else {
                return base.Equals(obj);
            }
        }

        public CDKeyObject(String keyName, String Key, String Key2) {
            this.keyName = keyName;
            key = Key;
            key2 = Key2;
        }

        public String KeyName {
            get { return keyName; }
            set { keyName = value; }
        }

        public String Key {
            get { return key; }
        }

        public String Key2 {
            get { return key2; }
        }

        public Boolean RenameKey(String NewKeyName) {
            // Check if already exists

            if (CDKeys.RegistryKeyContainsSubKey(NewKeyName)) {
                return false;
            }
            // The shell window is WPF; the steps that touch it run only where it exists.
            bool curentKey = Globals.HasMainWindow && IsCurrentKey();
            if (RegistryUtilities.RenameSubKey(CDKeys.RegKey, KeyName, NewKeyName)) {
                keyName = NewKeyName;
                // Because Equals matches on the key value, Remove finds this object whatever its
                // name; re-adding it puts the renamed object back into the collection.
                CDKeys.Keys.Remove(this);
                CDKeys.Keys.Add(this);
                if (curentKey) {
                    RefreshCurrentKey();  // refresh
                }
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Kept out of line so that code touching Globals.MainWindow is compiled only when a main
        /// window exists and this method is actually called.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsCurrentKey() {
            return this.Equals(Globals.MainWindow.CurrentCDKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshCurrentKey() {
            Globals.MainWindow.CurrentCDKey = this;
        }

        public override String ToString() {
            return keyName;
        }
    }
}
