using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
  /// <summary>
  /// Provides the file lists for deleting an option's files and for restoring them if the uninstall
  /// fails. Both GetFileDeleteFiles overloads return only the files this option deletes, for the
  /// given controller type and version. The overload that takes controller external files also
  /// resolves patterns in directories against those files. The restore list is the same as the
  /// delete list, except that directories holding deleted files are left out.
  /// </summary>
  public interface IOptionFileDeleteProvider
  {
    /// <summary>
    /// Gets the files to be deleted from the robot controller. Only files that will be deleted by this option are returned,
    /// even though some were installed by the option in a previous version, but in newer versions.
    /// </summary>
    /// <param name="optionDescription"> the option to get the files for</param>
    /// <param name="controllerExternalFiles">external files installed on the controller. if given, additionally the directories are resolved.
    /// Example: the pattern C:\KRC\Roboter\KRC\Steu\Mada\StdBase contains "*Drv1.xml" would return with resolving "EthernetKRLDrv1.xml" as well.</param>
    /// <param name="controllerType">the controller type</param>
    /// <param name="controllerVersion"> the controller version</param>
    /// <returns></returns>
    IEnumerable<string> GetFileDeleteFiles(IOptionDescription optionDescription, IEnumerable<IExternalFile> controllerExternalFiles, ControllerType controllerType, System.Version controllerVersion);

    /// <summary>
    /// Gets the files to be deleted from the robot controller. Only files that will be deleted by this option are returned,
    /// even though some were installed by the option in a previous version, but in newer versions.
    /// </summary>
    /// <param name="optionDescription"> the option to get the files for</param>
    /// <param name="controllerType">the controller type</param>
    /// <param name="controllerVersion"> the controller version</param>
    /// <returns></returns>
    IEnumerable<string> GetFileDeleteFiles(IOptionDescription optionDescription, ControllerType controllerType, System.Version controllerVersion);

    /// <summary>
    /// Gets the files to be restored on the robot controller if an uninstall went wrong. The result equals GetFileDeleteFiles besides
    /// that the directories containing the files to be deleted are not returned.
    /// </summary>
    /// <param name="optionDescription"> the option to get the files for</param>
    /// <param name="controllerExternalFiles">external files installed on the controller. if given, additionally the directories are resolved for the corresponding restore sections.
    /// Example: the pattern C:\KRC\Roboter\KRC\Steu\Mada\StdBase contains "*Drv1.xml" would return with resolving "EthernetKRLDrv1.xml" as well.</param>
    /// <param name="controllerType">the controller type</param>
    /// <param name="controllerVersion"> the controller version</param>
    /// <returns></returns>
    IEnumerable<string> GetFileDeleteFilesToRestore(IOptionDescription optionDescription, IEnumerable<IExternalFile> controllerExternalFiles, ControllerType controllerType, System.Version controllerVersion);
  }
}
