using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
  /// <summary>
  /// management of FileHistories : Adds new FileHistory, updates Changed Files, changes the HistoryType
  /// </summary>
  public interface IFileHistoryManager
  {
    /// <summary>
    /// Backup the files in the FileHistories to the respective destination directory
    /// </summary>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="backupDirectory">the destination directory</param>
    ICollection<FileHistory> BackupFilesOfFileHistories(IDeviceController deviceController, IObjectStore objectStore, [NotNull] string backupDirectory);

    /// <summary>
    /// Change the History Type of an IEnumerable
    /// </summary>
    /// <param name="deviceController"></param>
    /// <param name="objectStore">the object store</param>
    /// <param name="fileHistories"></param>
    /// <param name="historyType">the new history type</param>
    void ChangeFileHistoryType(IDeviceController deviceController, IObjectStore objectStore, [NotNull] IEnumerable<FileHistory> fileHistories, HistoryType historyType);

    /// <summary>
    /// Create a special filehistory for files that were deleted on robot controller during option handling
    /// </summary>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="externalFile">external file object for file that was deleted</param>
    /// <param name="optionDescription">option description object for option handling</param>
    /// <param name="absoluteFilePath">the absolute filepath of external file</param>
    /// <returns></returns>
    FileHistory CreateFileDeleteHistory(IDeviceController deviceController, IObjectStore objectStore, [NotNull] IExternalFile externalFile, [NotNull] IOptionDescription optionDescription, string absoluteFilePath);

    /// <summary>
    /// Gets the file histories of a given named domain object.
    /// </summary>
    /// <param name="namedDomainObject">the domain object</param>
    /// <param name="objectStore">the object store</param>
    ICollection<FileHistory> GetFileHistories(INamedDomainObject namedDomainObject, IObjectStore objectStore);

    /// <summary>
    /// Gets the file histories of a given named domain object.
    /// </summary>
    /// <param name="namedDomainObject">the domain object</param>
    /// <param name="objectStore">the object store</param>
    ICollection<FileHistory> GetFileHistories(INamedDomainObject namedDomainObject, IObjectStore objectStore, bool clearFileHistoriesOnAccess);

    /// <summary>
    /// get the file history for a device controller
    /// </summary>
    /// <param name="deviceController"></param>
    /// <param name="objectStore">the object store</param>
    /// <param name="filter"></param>
    /// <returns></returns>
    ICollection<FileHistory> GetFileHistories([NotNull] IDeviceController deviceController, IObjectStore objectStore, [NotNull] IFilter<FileHistory> filter);

    /// <summary>
    /// Search for file history of existing external file of the option
    /// </summary>
    /// <param name="deviceController">device controller of option</param>
    /// <param name="objectStore">object store managing the <paramref name="deviceController"/></param>
    /// <param name="externalFile">external file to get file history for </param>
    /// <param name="optionDescription">option description the <paramref name="externalFile"/> is installed from </param>
    /// <param name="historyType">the history type for filtering the file histories</param>
    /// <returns></returns>
    FileHistory GetFileHistory([NotNull] IDeviceController deviceController, IObjectStore objectStore, [NotNull] IExternalFile externalFile, [NotNull] IOptionDescription optionDescription, HistoryType historyType);

    /// <summary>
    /// Copies a file from the file history of the controller option to the project. The controller option stays untouched.
    /// </summary>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="externalFile">the external file whose file history is to be recovered</param>
    /// <param name="optionDescription">the option description the external file refers to</param>
    /// <param name="logger">destination where to write logging messages to</param>
    void RecoverHistoryToProject(IDeviceController deviceController, IObjectStore objectStore, [NotNull] IExternalFile externalFile, [NotNull] IOptionDescription optionDescription, [CanBeNull] ILogger logger);

    /// <summary>
    /// Remove file histories from a device controller
    /// </summary>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="fileHistories">file histories to be removed</param>
    void RemoveFileHistories(IDeviceController deviceController, IObjectStore objectStore, [NotNull] IEnumerable<FileHistory> fileHistories);

    /// <summary>
    /// Remove file histories from a device controller
    /// </summary>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">object store the controller belongs to</param>
    /// <param name="fileHistory">the fileHistory to be deleted</param>
    void RemoveFileHistory(IDeviceController deviceController, IObjectStore objectStore, [CanBeNull] FileHistory fileHistory);

    /// <summary>
    /// Remove file histories from a ExternalDeviceDrive
    /// </summary>
    /// <param name="targetNamedDomainObject">the target named domain object (i.e. target external device drive)</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="fileHistories">file histories to be removed</param>
    void RemoveFileHistories(INamedDomainObject targetNamedDomainObject, IObjectStore objectStore, [NotNull] IEnumerable<FileHistory> fileHistories);

    /// <summary>
    /// Remove file histories from a ExternalDeviceDrive
    /// </summary>
    /// <param name="targetNamedDomainObject">the target named domain object (i.e. target external device drive)</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="fileHistory">the fileHistory to be deleted</param>
    void RemoveFileHistory(INamedDomainObject targetNamedDomainObject, IObjectStore objectStore, [NotNull] FileHistory fileHistory);

    /// <summary>
    /// Restore the files back to the directory in the filehistory
    /// </summary>
    /// <param name="backupDirectory">backup directory from where files are copied</param>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">the object store</param>
    void RestoreFilesOfFileHistories([NotNull] string backupDirectory, IDeviceController deviceController, IObjectStore objectStore);

    /// <summary>
    /// Saves a FileHistory for the given external file.
    /// </summary>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="externalFile">The external file</param>
    /// <param name="optionDescription">The option description</param>
    /// <param name="historyType">The history type</param>
    void SaveFileHistory(IDeviceController deviceController, IObjectStore objectStore, [NotNull] IExternalFile externalFile, [NotNull] IOptionDescription optionDescription, HistoryType historyType);

    /// <summary>
    /// The external file in the robot controller source file tree and the file in the filehistory on controller is swapped.
    /// This means that the file in the file history is physically read from the controller and written to the robot controller project 
    /// tree. The location where it is written is configured in the option's XML. The file on the robot controller in the robot controller project 
    /// tree is written to the option's file history. If the option's file history already has a file for this external file then the existing file 
    /// will be deleted without any notice.
    /// </summary>
    /// <param name="deviceController">the device controller</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="externalFile">source file from robot controller whose TechFile-History on the controller will be put in the Project</param>
    /// <param name="optionDescription">the option description the external file refers to</param>
    /// <param name="logger">destination where to write logging messages to</param>
    /// <returns>True if everything was done correct otherwise false</returns>
    bool SwapProjectFileWithHistory(IDeviceController deviceController, IObjectStore objectStore, [NotNull] IExternalFile externalFile, [NotNull] IOptionDescription optionDescription, [CanBeNull] ILogger logger);
  }
}
