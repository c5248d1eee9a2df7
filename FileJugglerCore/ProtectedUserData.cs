using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FileJugglerCore
{
    /// <summary>
    /// Secrets of the user, such as sign-in tokens, in the configuration folder. On Windows they
    /// are encrypted for the current user; elsewhere, where only the tests run, they are kept as
    /// they are.
    /// </summary>
    public class ProtectedUserData
    {
        private static readonly bool Encrypt = Environment.OSVersion.Platform == PlatformID.Win32NT;

        public string GetProtectedString(string key)
        {
            string file = FileName(key);
            if (!File.Exists(file))
            {
                return null;
            }
            byte[] data = File.ReadAllBytes(file);
            if (Encrypt)
            {
                data = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
            }
            return Encoding.UTF8.GetString(data);
        }

        public void SaveProtectedString(KeyValuePair<string, string> value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value.Value);
            if (Encrypt)
            {
                data = ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);
            }
            File.WriteAllBytes(FileName(value.Key), data);
        }

        private static string FileName(string key)
        {
            return Path.Combine(Configuration.ConfigurationPath, key + ".dat");
        }
    }
}
