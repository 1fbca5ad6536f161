/*
 * Builds the main window's view models: target view models from connection info, a filtering view
 * model over a read-only target collection and its ICollectionView, rollout target view models
 * from IRolloutTarget, and job view models from an IUpdateJob and IUpdateClient.
 */
using System.ComponentModel;
using System.Collections.Generic;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Filtering.ViewModel;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.Update.Core;
using BelneVel.Update.Client;

namespace BelneVel.UpdateManager.MainWindow.Model
{
    public interface IViewModelFactory
    {
        UpdateTargetViewModel CreateUpdateTargetViewModel(TargetConnectionInfo connectionInfo);

        FilteringViewModel CreateFilteringViewModel(IReadOnlyCollection<TargetViewModel> view, ICollectionView collectionView);

        RolloutTargetViewModel CreateRolloutTargetViewModel(IRolloutTarget targetInfo);

        /// <summary>
        /// Differs from CreateUpdateManagerJobViewModel by also taking a controller identifier
        /// string and returning a RolloutJobViewModel.
        /// </summary>
        RolloutJobViewModel CreateJobViewModel(IUpdateJob job, IUpdateClient client, string controllerIdentifier);

        UpdateManagerJobViewModel CreateUpdateManagerJobViewModel(IUpdateJob job, IUpdateClient client);
    }
}
