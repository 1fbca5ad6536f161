/*
 * Turns a set of module identifiers into the matching module description view models used by the
 * module editor.
 */
namespace BelneVel.Dtms.Base.Interfaces
{
    using System.Collections.Generic;
    using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

    public interface IModuleDescriptionsProvider
    {
        IEnumerable<ModuleDescriptionViewModel> GetModuleDescriptions(IEnumerable<string> moduleIds);
    }
}
