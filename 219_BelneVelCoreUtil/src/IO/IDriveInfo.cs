/*
 * Drive details with the same member names as System.IO.DriveInfo, except that RootDirectory
 * returns IDirectoryInfo; only VolumeLabel is settable.
 */
namespace BelneVel.CoreUtil.IO
{
    using System.IO;

    public interface IDriveInfo
    {
        long AvailableFreeSpace { get; }

        string DriveFormat { get; }

        DriveType DriveType { get; }

        bool IsReady { get; }

        string Name { get; }

        IDirectoryInfo RootDirectory { get; }

        long TotalFreeSpace { get; }

        long TotalSize { get; }

        string VolumeLabel { get; set; }
    }
}
