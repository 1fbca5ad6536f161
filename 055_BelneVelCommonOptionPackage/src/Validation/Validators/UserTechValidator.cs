/*
 * Reads each .kfd file at the top level of the package's UserTech directory and warns when a
 * picture path it names cannot be found in that directory tree. Only lines that contain both a
 * "Picture[]" marker and the text "UserTechResources" are checked. Quoted paths are taken from
 * those lines, and any leading part up to "\<display name>\UserTechResources\" is cut away. The
 * rest is resolved one segment at a time against the package's directory objects, not the disk.
 * Every warning carries the file name, the path and the 1-based line number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Common.OptionPackage.Validation.Validators
{
    public class UserTechValidator : IOptionPackageValidator
    {
        /// <summary>
        /// Validates the specified option package.
        /// Issues warnings for KFD files which specifies an image, but the image file does not reside at the specified location.
        /// </summary>
        /// <param name="optionPackage"></param>
        /// <returns></returns>
        public OptionPackageValidationResult Validate(IOptionPackage optionPackage)
        {
            var technologyName = optionPackage.DisplayName;
            var userTechDirectory = optionPackage.UserTechDirectory;

            var result = new OptionPackageValidationResult();

            // Check all KFD files in UserTech directory
            foreach (var optionPackageKfdFile in userTechDirectory.Files.Where(IsKfdFile))
            {
                string[] fileContent = File.ReadAllLines(optionPackageKfdFile.PathOnDisk);
                for (int i = 0; i < fileContent.Length; i++)
                {
                    string line = fileContent[i];
                    // "Picture[]" is matched ignoring case, but "UserTechResources" is matched
                    // case-sensitively.
                    bool containsPictureArray = line.IndexOf("Picture[]", StringComparison.OrdinalIgnoreCase) >= 0;

                    if (containsPictureArray && line.Contains("UserTechResources"))
                    {
                        var picturePathes = GetPicturePaths(line);

                        foreach (var matchValue in picturePathes)
                        {
                            var tempPath = matchValue;
                            if (string.IsNullOrEmpty(tempPath)) // entry = picture[] = ""
                            {
                                result.AddWarningMessage(Properties.Resources.ImageForKFDFileMissing, optionPackageKfdFile.Name, tempPath, i + 1);
                                continue;
                            }

                            // With display name Tech and backslash as the path separator,
                            // startPart is "\Tech\UserTechResources\". The path
                            // "C:\a\Tech\UserTechResources\img\p.png" becomes "img\p.png". A path
                            // without that part is used unchanged.
                            string startPart = "\\{0}\\".FormatInvariant(Path.Combine(technologyName, "UserTechResources"));
                            int startIndexOfAllFilesPathPart = tempPath.IndexOf(startPart, StringComparison.OrdinalIgnoreCase);

                            if (startIndexOfAllFilesPathPart >= 0)
                            {
                                tempPath = tempPath.Substring(startIndexOfAllFilesPathPart + startPart.Length);
                            }

                            // A path with no backslash is looked up among the files directly in
                            // the UserTech directory, ignoring case.
                            if (tempPath.IndexOf('\\') < 0)
                            {
                                if (userTechDirectory.Files.Any(f => f.Name.Equals(tempPath, StringComparison.OrdinalIgnoreCase)) == false)
                                {
                                    result.AddWarningMessage(Properties.Resources.ImageForKFDFileMissing, optionPackageKfdFile.Name, tempPath, i + 1);
                                }
                            }
                            else
                            {
                                IOptionPackageDirectory directory = userTechDirectory;
                                var subFolderPathes = tempPath.Split('\\');

                                // Every segment but the last must name a subdirectory, matched
                                // ignoring case. For "img\p.png", "img" is looked up here and
                                // "p.png" is looked up among its files below.
                                for (int j = 0; j < subFolderPathes.Length - 1; j++)
                                {
                                    directory = directory.Directories.FirstOrDefault(d => d.Name.Equals(subFolderPathes[j], StringComparison.OrdinalIgnoreCase));

                                    if (directory == null)
                                    {
                                        result.AddWarningMessage(Properties.Resources.ImageForKFDFileMissing, optionPackageKfdFile.Name, tempPath, i + 1);
                                        // After a missing folder, directory is null, so the file
                                        // check below is skipped and only this one warning is
                                        // given.
                                        break;
                                    }
                                }

                                if (directory != null && directory.Files.Any(f => f.Name.Equals(subFolderPathes[subFolderPathes.Length - 1], StringComparison.OrdinalIgnoreCase)) == false)
                                {
                                    result.AddWarningMessage(Properties.Resources.ImageForKFDFileMissing, optionPackageKfdFile.Name, tempPath, i + 1);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Splits the line at each "picture[]", ignoring case, and keeps only the pieces with at
        /// least two quote characters. From each piece it returns the text inside the first pair of
        /// quotes. The text before the first marker is also a piece, so a quoted value there is
        /// returned too. Values that are empty or only whitespace are dropped.
        /// </summary>
        private static IEnumerable<string> GetPicturePaths(string line)
        {
            var matches = Regex.Split(line, "picture\\[\\]", RegexOptions.IgnoreCase).Where(split => split.Count(character => character == '"') > 1);
            
            foreach (var matchValue in matches)
            {
                string rawPath = Regex.Match(matchValue, "\\\"(.*?)\\\"").Value.Trim('"');
                if (string.IsNullOrWhiteSpace(rawPath))
                {
                    continue;
                }

                yield return rawPath;
            }
        }

        /// <summary>
        /// Names without an extension, and extensions other than ".kfd" in any letter case, are not
        /// treated as KFD files.
        /// </summary>
        private static bool IsKfdFile(IOptionPackageFile optionPackageFile)
        {
            var extension = Path.GetExtension(optionPackageFile.Name);
            return string.IsNullOrEmpty(extension) == false && extension.Equals(".kfd", StringComparison.OrdinalIgnoreCase);
        }
    }
}
