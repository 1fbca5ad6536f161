using BelneVel.BrisaLio.OptionPackages.Commands.ProfilesOnDemand;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection
{
    public interface IProfileSwitcherViewModelFactory
    {
        /// <summary>
        /// Creates a profile switcher view model around a supplied ICreateDynamicProfileCommand, so
        /// the caller injects that command at creation.
        /// </summary>
        IProfileSwitcherViewModel Create(ICreateDynamicProfileCommand createDynamicProfileCommand);

    }
}
