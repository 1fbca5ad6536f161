/*
 * Holds one synchronization scope as four lists: files and directory paths on the project side,
 * and file infos and directory paths on the target side.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
    public class SynchFileList
    {
        /// <summary>
        /// The given lists replace the initialized empty ones, so whatever the caller passes, null
        /// included, is stored as is.
        /// </summary>
        public SynchFileList(IList<string> projectDirectories, IList<IFile> projectFiles, IList<string> targetDirectories, IList<TargetFileInfo> targetFiles)
        {
            ProjectDirectories = projectDirectories;
            TargetFiles = targetFiles;
            TargetDirectories = targetDirectories;
            ProjectFiles = projectFiles;
        }

        /// <summary>
        /// Keeps the four empty lists from the property initializers, which callers can then fill
        /// or replace.
        /// </summary>
        public SynchFileList()
        {
        }

        public IList<IFile> ProjectFiles { get; set; } = new List<IFile>();

        public IList<string> ProjectDirectories { get; set; } = new List<string>();

        public IList<TargetFileInfo> TargetFiles { get; set; } = new List<TargetFileInfo>();

        public IList<string> TargetDirectories { get; set; } = new List<string>();
    }
}
