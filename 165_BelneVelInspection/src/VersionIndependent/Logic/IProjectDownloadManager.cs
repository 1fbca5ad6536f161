/*
 * Downloads either one project from a device or the active projects of several devices into a
 * target directory. Both methods return a Task of bool, and CleanUpFiles is synchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Inspection.VersionIndependent.Logic
{
    public interface IProjectDownloadManager
    {
        Task<bool> DownloadProjectAsync(FullDeviceInfo deviceInfo, ProjectInfo projectInfo, string targetDirectory);

        Task<bool> DownloadActiveProjectsAsync(IEnumerable<FullDeviceInfo> deviceInfos, string targetDirectory);

        void CleanUpFiles(string path);
    }
}
