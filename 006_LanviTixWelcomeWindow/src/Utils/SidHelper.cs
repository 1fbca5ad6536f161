/*
 * Finds the current user's SID through a WMI query on Win32_UserAccount and returns it either raw
 * or as a SHA-256 hex string via GetHash. Both methods report failure by returning false rather
 * than throwing.
 */
using System;
using System.Management;

namespace LanviTix.WelcomeWindow.Utils
{
    public static class SidHelper
    {
        public static bool TryGetHashedUserSid(out string hashedSid)
        {
            hashedSid = null;
            if (!TryGetUserSid(out string? sid))
            {
                return false;
            }

            try
            {
                hashedSid = sid.GetHash();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool TryGetUserSid(out string? sid)
        {
            sid = null;
            try
            {
                // Backslashes and single quotes are escaped so the name stays inside the WQL
                // string literal; a'b becomes a\'b.
                string userName = (Environment.UserName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                string query = "SELECT * FROM Win32_UserAccount WHERE Name = '" + userName + "'";
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                {
                    // The first account with a non-empty SID wins; no match or any WMI error gives
                    // false.
                    foreach (ManagementObject managementBaseObject in searcher.Get())
                    {
                        sid = managementBaseObject["SID"]?.ToString();
                        if (!string.IsNullOrEmpty(sid))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
