/*
 * Builds a size summary tree for an archive folder. The constructor wraps every subfolder
 * recursively, then adds in the folder's own relevant files, so every size and count is final once
 * construction returns. A direct file counts only when its name passes IsDatFile and
 * KrlModelIgnoreParameter.ModuleIgnored does not report its contents as ignored. A file's size is
 * the original length from its statistic. DisplaySize is derived last, from the finished Size.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Syritia.Archive;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter
{
    [DebuggerDisplay("{ArchiveFolder.Name} (Size: {DisplaySize})")]
    internal class ArchiveFolderInfo : IArchiveFolderInfo
    {
        private readonly List<ArchiveFolderInfo> folderInfos;

        public ArchiveFolderInfo([NotNull] IArchiveFolder archiveFolder)
        {
            ArchiveFolder = archiveFolder ?? throw new ArgumentNullException(nameof(archiveFolder));
            // The list is sized to the direct subfolder count and is filled only by Initialize,
            // which the constructor calls next.
            folderInfos = new List<ArchiveFolderInfo>(archiveFolder.Folders.Count);

            Initialize(archiveFolder);
        }
        
        public IArchiveFolder ArchiveFolder { get; }

        public string DisplaySize { get; private set; }

        public IReadOnlyList<IArchiveFolderInfo> FolderInfos => folderInfos;

        public string Name => ArchiveFolder.Name;

        public int Size { get; private set; }

        public int TotalFileCount { get; private set; }

        public int FileCount { get; private set; }

        public int FolderCount { get; private set; }

        private int TotalExcludedFilesCount { get; set; }

        /// <summary>
        /// The stream is opened and disposed for each check, so building a tree reads the contents
        /// of every dat file in it.
        /// </summary>
        private static bool IsRelevant(IArchiveFile archiveFile)
        {
            using (Stream file = archiveFile.OpenRead())
            {
                return !KrlModelIgnoreParameter.ModuleIgnored(file);
            }
        }

        /// <summary>
        /// Sizes below 1024 print as whole bytes. Larger ones use two decimals with invariant
        /// culture: 1536 gives "1.50 KB", and 3145728 gives "3.00 MB".
        /// </summary>
        private string ComputeDisplaySize()
        {
            if (Size < 1024)
            {
                return string.Format($"{Size} B");
            }

            double sizeInKb = Size / 1024d;

            if (sizeInKb < 1024)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:0.00} KB", sizeInKb);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} MB", sizeInKb / 1024);
        }

        /// <summary>
        /// The name check runs before IsRelevant, so only dat files are ever opened. The sequence
        /// is lazy, and the files are read while Initialize iterates it.
        /// </summary>
        private IEnumerable<IArchiveFile> GetRelevantFiles(IArchiveFolder archiveFolder)
        {
            foreach (IArchiveFile archiveFile in archiveFolder.Files)
            {
                if (archiveFile.Name.IsDatFile())
                {
                    if (IsRelevant(archiveFile))
                    {
                        yield return archiveFile;
                    }
                }
            }
        }

        private int GetSize(IArchiveFile archiveFile)
        {
            return archiveFile.Statistic().OriginalLength;
        }

        /// <summary>
        /// Subfolders are built first, which makes the recursion as deep as the folder tree.
        /// FolderCount counts only direct subfolders, while TotalFileCount also includes the files
        /// of every nested folder.
        /// </summary>
        private void Initialize(IArchiveFolder archiveFolder)
        {
            var size = 0;
            foreach (IArchiveFolder subFolder in archiveFolder.Folders)
            {
                var subFolderInfo = new ArchiveFolderInfo(subFolder);

                folderInfos.Add(subFolderInfo);

                size += subFolderInfo.Size;
                FolderCount++;
                TotalFileCount += subFolderInfo.TotalFileCount;
                TotalExcludedFilesCount += subFolderInfo.TotalExcludedFilesCount;
            }

            foreach (IArchiveFile file in GetRelevantFiles(archiveFolder))
            {
                size += GetSize(file);
                FileCount += 1;
                TotalFileCount += 1;
            }

            // Size must be assigned before ComputeDisplaySize, because that method reads the
            // property.
            Size = size;
            DisplaySize = ComputeDisplaySize();
        }
    }
}
