/*
 * Renames a registry subkey by copying its whole tree to the new name and then deleting the old
 * tree. The old tree is deleted only after CopyKey reports success. RecurseCopyKey copies each
 * value with its original kind, then walks each child subkey depth-first.
 */
namespace SelneRen.Gardadex.Shell.Settings {
    using System;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public class RegistryUtilities {

        public static bool RenameSubKey(RegistryKey parentKey, string subKeyName, string newSubKeyName) {
            if (CopyKey(parentKey, subKeyName, newSubKeyName)) {
                parentKey.DeleteSubKeyTree(subKeyName);
                return true;
            }
            return false;
        }

        public static bool CopyKey(RegistryKey parentKey, string keyNameToCopy, string newKeyName) {
            //Create new key
            try {
                RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName);
                // The result of CreateSubKey is replaced by a writable reopen of the same key,
                // which SetValue and CreateSubKey in RecurseCopyKey need.
                destinationKey = parentKey.OpenSubKey(newKeyName, true);
                RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy);
                if (RecurseCopyKey(sourceKey, destinationKey)) {
                    return true;
                }
            } catch (Exception ex) {
                throw ex;
            }
            return false;
        }

        private static bool RecurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey) {
            try {
                // A missing source subkey gives false, so RenameSubKey keeps the old key, while
                // the destination key already created by CopyKey stays in place.
                if (sourceKey == null)
                    return false;
                //copy all the values
                foreach (string valueName in sourceKey.GetValueNames()) {
                    object objValue = sourceKey.GetValue(valueName);
                    RegistryValueKind valKind = sourceKey.GetValueKind(valueName);
                    // Passing the stored kind keeps types such as DWord or MultiString instead of
                    // letting SetValue infer one from the object.
                    destinationKey.SetValue(valueName, objValue, valKind);
                }

                //For Each subKey 
                //Create a subKey under the destination key , and call itself
                foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames()) {
                    RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName);
                    try {
                        RegistryKey destSubKey = destinationKey.CreateSubKey(sourceSubKeyName);
                    } catch {
                        //Ignore key already exists
                    }

                    RegistryKey destSubKey1 = destinationKey.OpenSubKey(sourceSubKeyName, true);
                    // The child call's result is ignored; the parent returns true whenever no
                    // exception escapes.
                    RecurseCopyKey(sourceSubKey, destSubKey1);
                }
                return true;
            } catch (Exception ex) {
                throw ex;
            }
        }
    }
}
