using System;
using System.Collections.Generic;

using BelneVel.AFApplicationCore.View;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand;
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection
{
    /// <summary>
    /// Allows to interact with the profile creation view.
    /// </summary>
    public interface IOnDemandProfileCreationViewManager : IViewManager
    {
        /// <summary>
        /// The view model of the open dialog; the Show methods return a bool and throw
        /// InvalidOperationException when the view cannot be closed.
        /// </summary>
        IOnDemandProfileCreationViewModel ViewModel { get; }

        /// <exception cref="InvalidOperationException">Closing of the view wasn't possible.</exception>
        bool ShowAutomaticProfileCreationDialog();

        /// <exception cref="InvalidOperationException">Closing of the view wasn't possible.</exception>
        bool ShowManualProfileCreationDialog(IEnumerable<OnDemandOptionPackage> onDemandOptionPackages);
    }
}
