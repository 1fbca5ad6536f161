/*
 * Moves inline form folders, found by their .kfd files under the KRC setup directory, into the
 * option package's UserTech directory. GetDistinctRootDirectories reduces the folders holding .kfd
 * files to their topmost distinct ones. For each root, Update rewrites the picture paths inside
 * its .kfd files to point into the package, adds its subfolders and top-level files to the
 * package, and reports one progress step. Roots whose subfolders were all added are cleared in a
 * second loop. GetProgressSteps counts the same roots, so the step count matches Update's calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Components;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.Common.OptionPackage.Updater;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class UserTechUpdater : IOptionPackageStoreUpdater
    {
        private readonly IOptionPackage optionPackage;
        /// <summary>
        /// Groups 1, 2 and 4 are kept verbatim when a line is rebuilt, and group 3 holds the
        /// picture path that is replaced.
        /// </summary>
        private static readonly Regex PicturePathRegex = new Regex(RegularExpressions.PicturePath, RegexOptions.IgnoreCase);

        public UserTechUpdater(IOptionPackage optionPackage)
        {
            this.optionPackage = optionPackage;
        }

        public string Message
        {
            get { return Resources.UpdateOptionPackageDialogMoveableFilesToInlineFormsExists; }
        }

        public string IconResourceName
        {
            get { return "UpdaterInlineForms.png"; }
        }

        public int GetProgressSteps()
        {
            var kfdFiles = Directory.GetFiles(optionPackage.KrcSetupDirectory.PathOnDisk, "*.kfd", SearchOption.AllDirectories);
            // This matches the number of Progress(1) calls in Update, as long as the .kfd files do
            // not change between the two calls.
            return kfdFiles.Any() ? GetDistinctRootDirectories(kfdFiles).Count : 0;
        }

        public bool ShouldUpdate()
        {
            try
            {
                string searchDirectory = Path.Combine(optionPackage.KrcSetupDirectory.PathOnDisk, Constants.RelativeKrcFolderPath);
                return Directory.Exists(searchDirectory) && Directory.GetFiles(searchDirectory, "*.kfd", SearchOption.AllDirectories).Any();
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError(
                    "General",
                    "ErrorUpdaterException",
                    "BelneVel.Common.OptionPackage.Properties.Resources",
                    string.Format(Resources.UpdateMessage, Resources.UserTechComponents), ex.Message);
            }

            return false;
        }

        public void Update(IProgress progress)
        {
            try
            {
                var kfdFiles = Directory.GetFiles(optionPackage.KrcSetupDirectory.PathOnDisk, "*.kfd", SearchOption.AllDirectories);
                // With no .kfd files no progress is reported, which matches the zero steps
                // returned by GetProgressSteps.
                if (kfdFiles.Length == 0)
                {
                    return;
                }

                var distinctRootDirectories = GetDistinctRootDirectories(kfdFiles);
                var copiedRootDirectories = new List<DirectoryInfo>();

                // move realized folder structure into the option package
                foreach (var kfdContainingDirectory in distinctRootDirectories)
                {
                    // Only files directly in the root are taken here. Files in subfolders travel
                    // with their folder.
                    var forms = kfdContainingDirectory.GetFiles();
                    var copied = true;

                    // The .kfd files are rewritten on disk before the AddExistingFile loop below,
                    // so the package receives the updated paths.
                    UpdateUserTechPath(forms.Where(IsKfdFile).Select(f => f.FullName).ToList(), kfdContainingDirectory.FullName, optionPackage.Name);

                    foreach (var formDirectory in kfdContainingDirectory.GetDirectories())
                    {
                        IOptionPackageDirectory newDirectory;
                        // Errors collected here are discarded; a subfolder that cannot be added
                        // keeps its root folder from being cleared below.
                        copied &= optionPackage.UserTechDirectory.TryAddExistingDirectory(formDirectory.FullName, new Collection<ErrorMessage>(), out newDirectory);
                    }

                    // Top-level files are added whatever the result of the subfolder copies.
                    // `copied` reflects only the subfolders.
                    foreach (var resourceFile in forms)
                    {
                        optionPackage.UserTechDirectory.AddExistingFile(resourceFile.FullName);
                    }

                    if (copied)
                    {
                        copiedRootDirectories.Add(kfdContainingDirectory);
                    }

                    progress.Progress(1);
                }

                // clear directories from old structure
                foreach (var kfdContainingDirectory in copiedRootDirectories)
                {
                    // A root left out because a subfolder failed keeps its files on disk, even
                    // though its top-level files were already added to the package.
                    KopDirectoryCleaner.ClearDirectory(optionPackage, kfdContainingDirectory);
                }
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError(
                    "General",
                    "ErrorUpdaterException",
                    "BelneVel.Common.OptionPackage.Properties.Resources",
                    string.Format(Resources.ExecuteMessage, Resources.UserTechComponents), ex.Message);
            }
        }

        /// <summary>
        /// Keeps only the topmost distinct parent folders of the given files. For example,
        /// A\B\y.kfd, A\x.kfd and C\z.kfd first add A\B. A then replaces A\B, and C is added,
        /// giving [A, C].
        /// </summary>
        internal static IList<DirectoryInfo> GetDistinctRootDirectories(IEnumerable<string> files)
        {
            var parentDirectories = new List<DirectoryInfo>();
            foreach (var file in files)
            {
                var parentFullName = Path.GetDirectoryName(file);
                // Path.GetDirectoryName returns null for a root path, so such entries are skipped.
                if (parentFullName != null)
                {
                    // An exact repeat is skipped with a case-sensitive check. Differently cased
                    // duplicates are caught by the case-insensitive checks below.
                    if (parentDirectories.Any(dir => dir.FullName == parentFullName))
                    {
                        continue;
                    }

                    // remove all sub directories
                    parentDirectories.FindAll(dir => IsSameOrSubDirectory(dir.FullName, parentFullName)).ForEach(dir => parentDirectories.Remove(dir));

                    // add directory only if it is not a subdirectory of something which is already in the list
                    if (!parentDirectories.Any(dir => IsSameOrSubDirectory(parentFullName, dir.FullName)))
                    {
                        parentDirectories.Add(new DirectoryInfo(parentFullName));
                    }
                }
            }
            return parentDirectories;
        }

        /// <summary>
        /// Rewrites each picture path so that it points into the option package. The part of
        /// kfdRootDirectory after Constants.RelativeKrcFolderPath, for example "Forms\My", is
        /// searched for in the picture path. The text after it, such as "img\a.png", is placed
        /// under C:\KRC\TP\&lt;optionName&gt;\UserTechResources, giving
        /// C:\KRC\TP\&lt;optionName&gt;\UserTechResources\img\a.png.
        /// </summary>
        internal static void UpdateUserTechPath(IEnumerable<string> kfdFilesToUpdate, string kfdRootDirectory, string optionName)
        {
            foreach (string fileToUpdate in kfdFilesToUpdate)
            {
                string[] lines = File.ReadAllLines(fileToUpdate);
                bool fileModified = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    Match match = PicturePathRegex.Match(lines[i]);
                    if (!match.Success)
                    {
                        continue;
                    }

                    string picturePath = match.Groups[3].Value;
                    // Paths that are empty or whitespace-only are left as they are.
                    if (string.IsNullOrEmpty(picturePath.Trim()))
                    {
                        continue;
                    }

                    int indexOfKrcFolder = kfdRootDirectory.IndexOf(Constants.RelativeKrcFolderPath, StringComparison.OrdinalIgnoreCase);
                    // If the root does not lie under the KRC folder path, no line of the file is
                    // changed.
                    if (indexOfKrcFolder < 0)
                    {
                        continue;
                    }

                    string junkedFolderStructure = kfdRootDirectory.Substring(indexOfKrcFolder + Constants.RelativeKrcFolderPath.Length).TrimStart('\\');
                    
                    // The first case-insensitive occurrence of the subfolder path decides where
                    // the relative image path begins.
                    int indexOfJunkedFolderStructure = picturePath.IndexOf(junkedFolderStructure, StringComparison.OrdinalIgnoreCase);
                    if (indexOfJunkedFolderStructure < 0)
                    {
                        continue;
                    }

                    string relativeImagePath = picturePath.Substring(indexOfJunkedFolderStructure + junkedFolderStructure.Length).TrimStart('\\');
                    string optionPackageImagePath = Path.Combine(Path.Combine(Path.Combine(@"C:\KRC\TP", optionName), "UserTechResources"), relativeImagePath);
                    lines[i] = string.Format("{0}{1}{2}{3}", match.Groups[1].Value, match.Groups[2].Value, optionPackageImagePath, match.Groups[4].Value);
                    fileModified = true;
                }

                if (fileModified)
                {
                    var fileInfo = new FileInfo(fileToUpdate);
                    // Setting Normal clears the read-only flag so that the write can succeed. It
                    // also drops any other attributes, and none are restored.
                    if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(fileToUpdate, FileAttributes.Normal);
                    }

                    // Files are written only when at least one line changed, so untouched files
                    // keep their timestamps.
                    File.WriteAllLines(fileToUpdate, lines);
                }
            }
        }

        /// <summary>
        /// Trailing separators are trimmed from root and one separator is appended before the
        /// prefix test. This way "C:\A" counts as the root of "C:\A\B" but not of "C:\AB". The
        /// comparison ignores case.
        /// </summary>
        private static bool IsSameOrSubDirectory(string path, string root)
        {
            var trimmedRoot = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return path.Equals(trimmedRoot, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(trimmedRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsKfdFile(FileInfo optionPackageFile)
        {
            var fileExtension = optionPackageFile.Extension;
            // The extension check ignores case, so ".KFD" also counts.
            return !string.IsNullOrEmpty(fileExtension) && fileExtension.Equals(".kfd", StringComparison.OrdinalIgnoreCase);
        }
    }
}
