/*
 * Shows the rollout management window as a modal dialog and keeps its data context across
 * showings. View is created lazily. After every ShowDialog, the finally block drops the used
 * window, and the next read of View builds a fresh one that takes over the old data context. The
 * overloads that take a rollout first select it in the view model, when the context is one, and
 * then show.
 */
using System;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.View;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.RolloutManagement.View
{
    /// <summary>
    /// Shows the rollout management dialog modally. A window that was shown once cannot be shown again, so each
    /// showing gets a new one; the data context set before is carried over.
    /// </summary>
    public class RolloutManagementViewManager : IRolloutManagementViewManager
    {
        private readonly ITheApplication theApplication;

        /// <summary>
        /// Null after each showing; View then creates the next window.
        /// </summary>
        private IView view;

        public RolloutManagementViewManager(ITheApplication theApplication)
        {
            this.theApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));
        }

        public IView View => view ?? (view = new View<RolloutManagementView>(theApplication, DispatcherProxy.Current, new RolloutManagementView(), nameof(RolloutManagementView)));

        public bool ShowRolloutManagementView()
        {
            var shown = View;
            try
            {
                // Only a true dialog result gives true; false and null both give false.
                return shown.ShowDialog() == true;
            }
            finally
            {
                var dataContext = shown.DataContext;
                view = null;
                // Reading View here already builds the next window, so the context read from the
                // closed window is still there at the next showing.
                View.DataContext = dataContext;
            }
        }

        public bool ShowRolloutManagementView(IRollout rolloutToSetAsSelected)
        {
            (View.DataContext as IRolloutManagementViewModel)?.SetSelectedRollout(rolloutToSetAsSelected);
            return ShowRolloutManagementView();
        }

        public bool ShowRolloutManagementView(IRolloutSettingsViewModel rolloutToSetAsSelected)
        {
            (View.DataContext as IRolloutManagementViewModel)?.SetSelectedRollout(rolloutToSetAsSelected);
            return ShowRolloutManagementView();
        }
    }
}
