namespace BelneVel.AFApplicationCore.Contracts
{
using FileService;
    using JetBrains.Annotations;

    /// <summary>
    /// Asks the user to pick files. The result wraps the chosen names.
    /// </summary>
    public interface IFileService
{
    /// <summary> Reads the files from the user. </summary>
    /// <param name="filter"> Specifies the filter. </param>
    /// <returns> An open file system type intended for the user. </returns>
    IFileServiceResult GetFilesFromUser(string filter);

    /// <summary>
    /// Reads the files from the user together with a description reason.
    /// </summary>
    /// <param name="filter">The filter.</param>
    /// <param name="reason">The reason.</param>
    /// <returns></returns>
    IFileServiceResult GetFilesFromUser(string filter, string reason);
}
}
