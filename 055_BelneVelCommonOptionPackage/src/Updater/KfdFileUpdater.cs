using BelneVel.Common.OptionPackage;
using BelneVel.CoreUtil.ExtensionMethods;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.Common.OptionPackage.Updater
{
    /// <summary>
    /// Class with utilities to KFD files.
    /// </summary>
    public static class KfdFileUpdater
    {
        /// <summary>
        /// Regular expression to parse paths in the KDF files.
        /// </summary>
        private static readonly Regex PicturePathRegex = new Regex(RegularExpressions.PicturePath, RegexOptions.IgnoreCase);

        /// <summary>
        /// Update the parths in the interface with a specific option name.
        /// Same name for old and new option package.
        /// </summary>
        /// <param name="kfdFilesToUpdate">The kfd files to update.</param>
        /// <param name="optionName">The option name.</param>
        /// <returns>Returns a value indicating whether modification to the KFD files were necessary.</returns>
        public static bool UpdateUserTechPathIfRequired(IEnumerable<string> kfdFilesToUpdate, string optionName)
        {
            // Passing the same name twice disables the rename branch, so only template paths are
            // rewritten.
            return UpdateUserTechPathIfRequiredCore(kfdFilesToUpdate, optionName, optionName);
        }

        /// <summary>
        /// Update the paths in the interfaces.
        /// Option name changed.
        /// </summary>
        /// <param name="kfdFilesToUpdate">The kfd files to update.</param>
        /// <param name="oldOptionName">The old option name.</param>
        /// <param name="newOptionName">The new option name.</param>
        /// <returns>Returns a value indicating whether modification to the KFD files were necessary.</returns>
        public static bool UpdateUserTechPathIfRequired(IEnumerable<string> kfdFilesToUpdate, string oldOptionName, string newOptionName)
        {
            return UpdateUserTechPathIfRequiredCore(kfdFilesToUpdate, oldOptionName, newOptionName);
        }

        /// <summary>
        /// Update the paths in the interfaces.
        /// </summary>
        /// <param name="kfdFilesToUpdate">The kfd files to update.</param>
        /// <param name="oldOptionName">The old option name.</param>
        /// <param name="newOptionName">The new option name.</param>
        /// <returns>Returns a value indicating whether modification to the KFD files were necessary.</returns>
        private static bool UpdateUserTechPathIfRequiredCore(IEnumerable<string> kfdFilesToUpdate, string oldOptionName, string newOptionName)
        {
            bool fileHasBeenUpdated = false;
            foreach (var kfdFile in kfdFilesToUpdate)
            {
                string[] fileContent = File.ReadAllLines(kfdFile);

                bool lineHasBeenUpdated = false;
                for (int i = 0; i < fileContent.Length; i++)
                {
                    var lineContent = fileContent[i];
                    var match = PicturePathRegex.Match(lineContent);
                    // Lines are rewritten only when the picture pattern matches and the quoted
                    // path is not blank.
                    if (match.Success && !string.IsNullOrEmpty(match.Groups[3].Value.Trim()))
                    {
                        // CASE: Template
                        if (lineContent.Contains("C:\\KRC\\TP\\UserTech\\Template"))
                        {
                            // Example with name "Gripper": "C:\KRC\TP\UserTech\Template\a.png"
                            // becomes "C:\KRC\TP\Gripper\UserTechResources\a.png". Contains and
                            // Replace are case-sensitive, even though the pattern ignores case.
                            fileContent[i] = lineContent.Replace(@"C:\KRC\TP\UserTech\Template", "C:\\KRC\\TP\\{0}\\UserTechResources".FormatInvariant(newOptionName));
                            lineHasBeenUpdated = true;
                        }

                        // Case: Moved / Renamed
                        if (newOptionName != oldOptionName)
                        {
                            string oldString = "C:\\KRC\\TP\\{0}\\UserTechResources".FormatInvariant(oldOptionName);
                            if (lineContent.Contains(oldString))
                            {
                                fileContent[i] = lineContent.Replace(oldString, "C:\\KRC\\TP\\{0}\\UserTechResources".FormatInvariant(newOptionName));
                                lineHasBeenUpdated = true;
                            }
                        }
                    }
                }

                // A file is rewritten only if at least one line changed, so untouched files keep
                // their content and attributes.
                if (lineHasBeenUpdated)
                {
                    var kfdInfo = new FileInfo(kfdFile);
                    if ((kfdInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // WriteAllLines would throw on a read-only file. Setting Normal also
                        // clears every other attribute on the file.
                        File.SetAttributes(kfdFile, FileAttributes.Normal);
                    }

                    fileHasBeenUpdated = true;
                    File.WriteAllLines(kfdFile, fileContent);
                }
            }

            // True if any file in the set was written.
            return fileHasBeenUpdated;
        }
    }
}
