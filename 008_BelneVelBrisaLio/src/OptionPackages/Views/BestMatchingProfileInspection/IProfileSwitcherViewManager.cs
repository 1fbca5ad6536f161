using BelneVel.AFApplicationCore.View;
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection
{
    /// <summary>
    /// Allows to interact with the profile switcher view.
    /// </summary>
    public interface IProfileSwitcherViewManager : IViewManager
    {
        /// <summary>
        /// ShowProfileSwitcherView returns a bool to report how the view was left.
        /// </summary>
        IProfileSwitcherViewModel ViewModel { get; }
        bool ShowProfileSwitcherView();

    }
}
