/*
 * Adds or removes an empty key named after a fixed GUID under HKEY_CLASSES_ROOT\CLSID; writing
 * there needs rights to that hive.
 */
using Microsoft.Win32;
using System.Security;

namespace FileJuggler
{
    public static class ShellExtensionRegister
    {
        const string ShellExtensionGuid = "30B321E5-1B1F-4086-BAEC-6D28F32480CC";
        const string ShellExtensionClassName = "FileJugglerShellExtensions.FileJugglerContextMenu Class";

        public static void RegisterShellExtension()
        {
            using (var clsidKey = Registry.ClassesRoot.OpenSubKey(@"CLSID", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                // OpenSubKey returns null when CLSID cannot be found, and the call then does
                // nothing.
                if (clsidKey != null)
                {
                    // CreateSubKey opens an existing key instead of failing, so registering twice
                    // is harmless; no values are written under it.
                    clsidKey.CreateSubKey(@"{" + ShellExtensionGuid + "}");
                }
            }
        }


        public static void UnregisterShellExtension()
        {
            using (var clsidKey = Registry.ClassesRoot.OpenSubKey(@"CLSID", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (clsidKey != null)
                {
                    // This DeleteSubKey overload throws when the key is missing or has subkeys, so
                    // unregistering twice fails.
                    clsidKey.DeleteSubKey(@"{" + ShellExtensionGuid + "}");
                }
            }
        }

        public static bool IsShellExtensionRegistered()
        {
            return false;
        }
    }
}
