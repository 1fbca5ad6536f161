using BelneVel.Atoms.Device;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Copies option descriptions into the clipboard catalog so that later edits do not touch the
    /// original.
    /// </summary>
    public interface IOptionDescriptionDuplicator
    {
        /// <summary>
        /// This method creates a duplicate of the received IOptionDescription object in the clipboard catalog, to override any changes made on this object and its contents.
        /// </summary>
        /// <param name="optionDescription"> IOptionDescription that will be duplicated</param>
        /// <returns>Duplicated IOptionDescription object in the parameters catalog</returns>
        IOptionDescription CopyOptionDescriptionOverClipboardCatalog(IOptionDescription optionDescription, IObjectStore objectStore);

        /// <summary>
        /// 1. Fetches the lastly updated version (this is only used for online version) of IOptionDescription object on the controller.<br />
        /// 2. If this version is different, creates a copy of it in the clipboard catalog.<br />
        /// 3. This copy is used for deleting the object installed and immediately adding it back (with the updated version).<br />
        /// </summary>
        /// <param name="optionDescription"> IOptionDescription that is being updated</param>
        /// <returns>Duplicated IOptionDescription object</returns>
        IOptionDescription CopyOptionIfLastOfflineVersionIsDifferent(IObjectStore objectStore, IOptionDescription optionDescription);
    }
}
