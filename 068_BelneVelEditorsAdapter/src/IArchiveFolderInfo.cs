using System.Collections.Generic;
using Syritia.Archive;

namespace BelneVel.EditorsAdapter
{
    /// <summary>
    /// Size and file count of an archive folder with those of its subfolders.
    /// </summary>
    internal interface IArchiveFolderInfo
    {
        IArchiveFolder ArchiveFolder { get; }

        string DisplaySize { get; }

        IReadOnlyList<IArchiveFolderInfo> FolderInfos { get; }

        string Name { get; }

        int Size { get; }

        int TotalFileCount { get; }
    }
}
