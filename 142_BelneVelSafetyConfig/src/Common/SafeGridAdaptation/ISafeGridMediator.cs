/*
 * Mediates between the safety configuration and a worksheet. Initialize takes the project
 * directory, the worksheet file name, the worksheet CRC and the device, and Uninitialize is its
 * counterpart. Save writes into an archive folder through a directory resource.
 */
namespace BelneVel.SafetyConfig.Common.SafeGridAdaptation
{
    using Syritia.Archive;
    using BelneVel.SafetyConfig.Common.DirectoryResource;

    /// <summary>
    /// Mediates between the safety configuration and the worksheet.
    /// </summary>
    public interface ISafeGridMediator
    {
        void CheckWorksheet();

        uint GetActivationCodeFromSgFile(string sgFile);

        uint GetDeviceCrcFromWorksheet(string worksheetPath, bool doSessionChecks);

        void Initialize(string projectDir, string worksheetFileName, uint worksheetCrc, SafetyDevice device);

        void Save(IArchiveFolder repository, IDirectoryResource projectDirectoryResource);

        void Uninitialize();
    }
}
