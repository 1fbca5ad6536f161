using BelneVel.Atoms.Device;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
  /// <summary>
  /// Service for deleting an IExternalFile from a ControllerOption, applied by the ActionService of an InstallationServices.
  /// </summary>
  public interface IOptionFileDeleteService
  {
    /// <summary>
    /// Delete extFile from option on the target robot controller. This method is executed by the ActionService of an InstallationServices.
    /// </summary>
    /// <param name="context">context object that contains all relevant information for the option file delete</param>
    /// <returns>result of the option handling operation</returns>
    IFileDeleteResult Delete([NotNull] FileDeleteContext context);

    /// <summary>
    /// Restore delete files from option on the target robot controller. This method is executed by the ActionService of an InstallationServices, when an action was terminated with errors.
    /// </summary>
    /// <param name="context">context object that contains all relevant information for the option file delete</param>
    void Restore(FileDeleteContext context);
  }
}
