/*
 * Declares a command taking a store and an access rights manager, with no return value.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IMoveModulesXmlToCatalogCommand
    {
        void Execute(IOptionPackageStore optionPackageStore, IAccessRightsManager accessRightsManager);
    }
}
