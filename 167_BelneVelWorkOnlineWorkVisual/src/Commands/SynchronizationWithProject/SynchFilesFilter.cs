/*
 * Builds a SynchFileList from a file repository (the project side) and a connection target (the
 * target side), both rooted at "KRC:\". CreateAllFiles lists both trees completely.
 * CreatePartialFiles narrows that to the selected objects when there are any. It then drops any
 * entry whose path matches an ignored object.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
    public class SynchFilesFilter
    {
        private readonly IConnectionTarget connectionTarget;
        private readonly IFileRepository fileRepository;
        private readonly string[] ignoreObjects;
        private readonly string[] selectedObjects;

        public SynchFilesFilter(IFileRepository fileRepository, IConnectionTarget connectionTarget,
            string[] selectedObjects, string[] ignoreObjects)
        {
            this.fileRepository = fileRepository;
            this.connectionTarget = connectionTarget;
            this.selectedObjects = selectedObjects;
            this.ignoreObjects = ignoreObjects;
        }

        public SynchFileList CreateAllFiles()
        {
            // Both sides are listed recursively from the KRC root, so the full scope can be large.
            IList<IFile> projectFiles = fileRepository.GetFiles("KRC:\\", true);
            List<string> projectDirs = fileRepository.GetDirectories("KRC:\\", true).Select(x => x.RepositoryPath).ToList();
            List<TargetFileInfo> allFilesInTarget = connectionTarget.GetInfos(new[] { "KRC:\\" }, true).OfType<TargetFileInfo>().ToList();
            // Target directories come from an unscoped recursive query rather than one rooted at
            // "KRC:\".
            IList<string> allDirsInTarget = connectionTarget.GetDirectories(true);

            return new SynchFileList(projectDirs, projectFiles, allDirsInTarget, allFilesInTarget);
        }

        public SynchFileList CreatePartialFiles()
        {
            SynchFileList retval;
            // A null or empty selection falls back to the full listing.
            if (selectedObjects is not null && selectedObjects.Any())
            {
                retval = GetSelectedObjects(selectedObjects, fileRepository, connectionTarget);
            }
            else
            {
                retval = CreateAllFiles();
            }

            // Ignored objects are removed after the selection is built, so an entry that is both
            // selected and ignored ends up ignored.
            if (ignoreObjects is not null && ignoreObjects.Any())
            {
                RemoveIgnoredObjectsFromFileList(retval, ignoreObjects);
            }
            
            return retval;
        }

        private static void RemoveIgnoredObjectsFromFileList(SynchFileList fileList, string[] ignoreObjects)
        {
            // The matches are copied with ToList before removal, so the list is not changed while
            // it is being enumerated. Each of the four lists is filtered independently with
            // ArePathsEqual.
            fileList.TargetFiles.Where(file => ignoreObjects.Any(ignoreObject => file.Path.ArePathsEqual(ignoreObject))).ToList().ForEach(fl =>
            {
                fileList.TargetFiles.Remove(fl);
            });

            fileList.TargetDirectories.Where(dir => ignoreObjects.Any(ignoreObject => dir.ArePathsEqual(ignoreObject))).ToList().ForEach(td =>
            {
                fileList.TargetDirectories.Remove(td);
            });

            fileList.ProjectFiles.Where(file => ignoreObjects.Any(ignoreObject => file.RepositoryPath.ArePathsEqual(ignoreObject))).ToList().ForEach(pf =>
            {
                fileList.ProjectFiles.Remove(pf);
            });

            fileList.ProjectDirectories.Where(dir => ignoreObjects.Any(ignoreObject => dir.ArePathsEqual(ignoreObject))).ToList().ForEach(pd =>
            {
                fileList.ProjectDirectories.Remove(pd);
            });
        }

        private static SynchFileList GetSelectedObjects(string[] selectedObjects, IFileRepository fileRepository, IConnectionTarget connectionTarget)
        {
            List<IFile> projectFiles = new List<IFile>();
            List<string> projectDirs = new List<string>();
            List<TargetFileInfo> filesInTarget = new List<TargetFileInfo>();
            List<string> dirsInTarget = new List<string>();
            // The full target file list is fetched once up front and reused for every file lookup
            // in the loop.
            List<TargetFileInfo> allFilesInTarget = connectionTarget.GetInfos(new[] { "KRC:\\" }, true).OfType<TargetFileInfo>().ToList();

            foreach (string selectedObject in selectedObjects)
            {
                // A path with no extension, such as "KRC:\R1", takes the directory branch;
                // "KRC:\R1\a.src" takes the file branch.
                if (string.IsNullOrEmpty(Path.GetExtension(selectedObject))) // directory
                {
                    //Project directory
                    projectFiles.AddRange(fileRepository.GetFiles(selectedObject, true));
                    projectDirs.AddRange(fileRepository.GetDirectories(selectedObject, true).Select(x => x.RepositoryPath).ToList());
                    // The selected directory itself is added with any trailing separator trimmed,
                    // so "KRC:\R1\" is stored as "KRC:\R1". On the target side it is also kept,
                    // because its own path plus a separator passes the prefix test.
                    projectDirs.Add(selectedObject.TrimEnd('\\'));

                    //Target directory
                    filesInTarget.AddRange(connectionTarget.GetInfos(new[] { selectedObject }, true).OfType<TargetFileInfo>());
                    // The match ends at a path separator, so selecting "KRC:\R1" does not pick up
                    // sibling folders such as "KRC:\R10".
                    dirsInTarget.AddRange(connectionTarget.GetDirectories(true).Where(x => (x + "\\").StartsWith(selectedObject.TrimEnd('\\') + "\\")).ToList());
                }
                else //File
                {
                    // A file missing on either side is simply left out of that side's list, with
                    // no error.
                    var pFile = fileRepository.GetFile(selectedObject);
                    if (pFile is not null)
                    {
                        projectFiles.Add(pFile);
                    }
                    // The target file is found in the prefetched list by ArePathsEqual, and only
                    // the first match is taken.
                    var tFile = allFilesInTarget.FirstOrDefault(x => x.Path.ArePathsEqual(selectedObject));
                    if (tFile is not null)
                    {
                        filesInTarget.Add(tFile);
                    }
                }
            }

            SynchFileList fileList = new SynchFileList();
            // Overlapping selections, such as "KRC:\R1" together with "KRC:\R1\a.src", can add the
            // same entry twice; Distinct removes such duplicates using each type's default
            // equality.
            fileList.TargetFiles = filesInTarget.Distinct().ToList();
            fileList.TargetDirectories = dirsInTarget.Distinct().ToList();
            fileList.ProjectFiles = projectFiles.Distinct().ToList();
            fileList.ProjectDirectories = projectDirs.Distinct().ToList();

            return fileList;
        }
    }
}
