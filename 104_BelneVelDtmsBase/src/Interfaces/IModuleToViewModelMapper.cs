/*
 * Converts a module of the contravariant type T into its module editor view model.
 */
namespace BelneVel.Dtms.Base.Interfaces
{
    using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;

    public interface IModuleToViewModelMapper<in T>
    {
        ModuleDescriptionViewModel MapToModuleViewModel(T moduleToMap);
    }
}
