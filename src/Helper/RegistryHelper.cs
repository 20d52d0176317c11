using Microsoft.Win32;
using System;

namespace MiriNo.Common
{
    /// <summary>
    /// Values of the program under HKEY_CURRENT_USER\Software\MiriNo (registration, invalid
    /// keys), and the EnableLinkedConnections policy the Settings panel sets.
    /// </summary>
    public static class RegistryHelper
    {
        private const string AppKey = @"Software\MiriNo";
        private const string PolicyKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";

        /// <summary>The stored value, or null when there is none.</summary>
        public static object GetRegistryKeyValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AppKey))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        public static void SetRegistryKeyValue(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AppKey))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// Writes a DWORD under the machine's system policies (EnableLinkedConnections lets
        /// an elevated program see the user's mapped drives). Needs administrator rights;
        /// returns false when it could not be written.
        /// </summary>
        public static bool SetRegistryKeyNetwork(string name, int value)
        {
            try
            {
                using (RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = machine.CreateSubKey(PolicyKey))
                {
                    key.SetValue(name, value, RegistryValueKind.DWord);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
