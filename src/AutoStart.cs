/*
 * Adds, checks and removes a per-user Run registry value that starts the executing assembly with a
 * "minimized" argument at logon.
 */
using System.Reflection;
using Microsoft.Win32;

namespace FileJuggler
{
    public static class AutoStart
    {
        /// <summary>
        /// The stored command is the assembly path plus " minimized". IsAutoStartEnabled compares
        /// against this exact string, so a value written for a different path counts as disabled.
        /// </summary>
        private static readonly string AssemblyLocation = Assembly.GetExecutingAssembly().Location + " minimized";
        private const string RunLocation = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string KeyName = "FileJuggler2";

        public static void SetAutoStart()
        {
            using var reg = Registry.CurrentUser.CreateSubKey(RunLocation);
            reg?.SetValue(KeyName, AssemblyLocation);
        }

        public static bool IsAutoStartEnabled()
        {
            using var reg = Registry.CurrentUser.OpenSubKey(RunLocation);
            var value = (string) reg?.GetValue(KeyName);
            if (value == null)
                return false;
            return value == AssemblyLocation;
        }

        public static void UnSetAutoStart()
        {
            using var reg = Registry.CurrentUser.CreateSubKey(RunLocation);
            reg?.DeleteValue(KeyName);
        }
    }
}
