/*
 * Fixes the device-description root once per process: it asks the path service for
 * "DeviceDescriptions" and falls back to the legacy folder. From that root it derives the GSD and
 * EDS subfolders and writes them into two INI files below the application startup path. A static
 * flag turns later Redirect calls into no-ops, so the paths from the first successful call stay in
 * force.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.IniParser;

namespace BelneVel.SignalConnection.Common
{
    public class DeviceDescriptionFileRedirection
    {
        private const string EdsiniPath = @"DTMs\EthetNetIP\EDSPath.ini";
        private const string GsdiniPath = @"DTMs\Profibus\GsdDtm.ini";
        private const string LegacyPath = @"C:\ProgramData\BelneVel GmbH\DeviceDescriptions";

        /// <summary>
        /// Not synchronized. It is set only after both INI updates succeed, so a call that throws
        /// lets the next call try again.
        /// </summary>
        private static bool redirected = false;

        public static string EdsFilesPath { get; private set; }

        public static string GsdFilesPath { get; private set; }

        public static void Redirect(Syritia.Components.ISyritiaApplicationPathService pathService)
        {
            if (redirected)
            {
                return;
            }

            // A null pathService uses the legacy folder directly.
            string fileKeyPath = pathService != null ? pathService.GetPath("DeviceDescriptions", LegacyPath) : LegacyPath;

            GsdFilesPath = Path.Combine(fileKeyPath, "GSD");
            EdsFilesPath = Path.Combine(fileKeyPath, "EtherNetIP EDS");

            UpdateIniFileWithPath(Path.Combine(TheApplication.ApplicationStartupPath, GsdiniPath), "DevicesDescriptionPath", GsdFilesPath);
            UpdateIniFileWithPath(Path.Combine(TheApplication.ApplicationStartupPath, EdsiniPath), "EDSPath", EdsFilesPath);

            redirected = true;
        }

        /// <summary>
        /// Reads every element and changes the first value whose key matches case-insensitively in
        /// any section. The file is rewritten only when that value has to change.
        /// </summary>
        private static void UpdateIniFileWithPath(string inifFilePath, string keyName, string keyValue)
        {
            List<IniFileElement> allValues;
            using (var reader = new IniFileReader(inifFilePath))
            {
                allValues = reader.ReadElementsToEnd();
                var foundKey = allValues.FirstOrDefault(x => (x is IniFileValue) && ((IniFileValue)x).Key.Equals(keyName, System.StringComparison.InvariantCultureIgnoreCase)) as IniFileValue;

                // The value comparison ignores case, so a stored path that differs only in letter
                // case counts as already present and the file is not rewritten.
                if (foundKey != null && string.Compare(foundKey.Value, keyValue, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // already present
                    return;
                }

                if (foundKey == null)
                {
                    foundKey = new IniFileValue(keyName);
                    // A missing key is appended after the last element read, which places it in
                    // whatever section comes last in the file.
                    allValues.Add(foundKey);
                }

                foundKey.Value = keyValue;
            }

            // The writer opens only after the reader's using block has disposed it, and it
            // rewrites all elements, including the ones left unchanged.
            using (var writer = new IniFileWriter(inifFilePath))
            {
                writer.WriteElements(allValues);
            }
        }
    }
}
