/*
 * Declares a command taking a store, an access rights manager and an IProgress, and returning
 * nothing.
 */
using Syritia.Components;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IMoveRoboterFilesToCatalogCommand
    {
        void Execute(IOptionPackageStore optionPackageStore, IAccessRightsManager accessRightsManager, IProgress progress);
    }
}
