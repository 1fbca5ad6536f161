/*
 * Decides whether the WebView2 runtime is installed by reading the "pv" value under the listed
 * EdgeUpdate client keys for the machine and the user. A single key holding a usable version is
 * enough.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.WelcomeWindow.Utils
{
    public static class WebView2Helper
    {
        public static readonly IEnumerable<string> WebView2RuntimeRegistryKeys = new List<string>
        {
            // HKL
            @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}",
            // HKCU
            @"HKEY_CURRENT_USER\Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}",
            // HKL x64
            @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}",
            // HKCU x64
            @"HKEY_CURRENT_USER\Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}" };

        public static bool IsWebView2RuntimeInstalled()
        {
            return CheckRegistryKeys(WebView2RuntimeRegistryKeys);
        }

        private static bool CheckRegistryKeys(IEnumerable<string> keys)
        {
            // An empty key list counts as not installed.
            if (!keys.Any())
            {
                return false;
            }

            return keys.Any(k => CheckRegistryKey(k));
        }

        private static bool CheckRegistryKey(string keyName)
        {
            // Registry.GetValue returns null when the key is absent, which is treated the same as
            // an empty value.
            var value = (string)Registry.GetValue(keyName, "pv", null);
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            if (!System.Version.TryParse(value, out System.Version version))
            {
                return false;
            }

            if (version == new System.Version(0, 0, 0, 0))
            {
                return false;
            }

            return true;
        }
    }
}
