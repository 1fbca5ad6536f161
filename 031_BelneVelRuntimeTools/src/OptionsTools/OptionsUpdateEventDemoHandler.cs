/*
 * Attaches message-box handlers to the OptionsUpdated and OptionsUpdating events, each to one
 * project monitoring at a time. Two static fields remember the monitoring each handler is attached
 * to; they drive the IsHandled flags, block a second attach, and tell the Remove methods which
 * object to detach from. OnOptionsUpdated lists old and current option names. OnOptionsUpdating
 * lists current and new names and requests cancellation unless the user answers Yes. Being static,
 * this state is shared by all callers.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;

namespace BelneVel.RuntimeTools.OptionsTools
{
    /// <summary>
    /// Shows what the project monitoring reports about option updates: after an update the changed
    /// option pairs; before an update the pairs to be changed, and the user may cancel it. Each handler
    /// is attached to one project monitoring at a time.
    /// </summary>
    public static class OptionsUpdateEventDemoHandler
    {
        /// <summary>
        /// Not null exactly while OnOptionsUpdated is subscribed on it; updatingMonitoring plays
        /// the same role for OnOptionsUpdating.
        /// </summary>
        private static IProjectMonitoring updatedMonitoring;
        private static IProjectMonitoring updatingMonitoring;

        public static bool OptionsUpdatedEventIsHandled => updatedMonitoring != null;

        public static bool OptionsUpdatingEventIsHandled => updatingMonitoring != null;

        public static void AddOptionsUpdatedEventDemoHandler(IProjectMonitoring projectMonitoring)
        {
            if (projectMonitoring == null)
            {
                throw new ArgumentNullException(nameof(projectMonitoring));
            }

            // A second attach throws even for a different monitoring;
            // RemoveOptionsUpdatedEventDemoHandler has to run first.
            if (updatedMonitoring != null)
            {
                throw new InvalidOperationException("The OptionsUpdated demo handler is already attached.");
            }

            // The field is set only after the subscription, so if subscribing throws, the handler
            // still counts as detached.
            projectMonitoring.OptionsUpdated += OnOptionsUpdated;
            updatedMonitoring = projectMonitoring;
        }

        public static void AddOptionsUpdatingEventDemoHandler(IProjectMonitoring projectMonitoring)
        {
            if (projectMonitoring == null)
            {
                throw new ArgumentNullException(nameof(projectMonitoring));
            }

            // Same one-at-a-time rule as for OptionsUpdated, checked independently, so both
            // handlers can be attached to different monitorings.
            if (updatingMonitoring != null)
            {
                throw new InvalidOperationException("The OptionsUpdating demo handler is already attached.");
            }

            projectMonitoring.OptionsUpdating += OnOptionsUpdating;
            updatingMonitoring = projectMonitoring;
        }

        public static void RemoveOptionsUpdatedEventDemoHandler()
        {
            // Removing when nothing is attached throws rather than doing nothing silently.
            if (updatedMonitoring == null)
            {
                throw new InvalidOperationException("The OptionsUpdated demo handler is not attached.");
            }

            // Detaches from the object remembered at attach time and then clears the field, so a
            // later attach is allowed.
            updatedMonitoring.OptionsUpdated -= OnOptionsUpdated;
            updatedMonitoring = null;
        }

        public static void RemoveOptionsUpdatingEventDemoHandler()
        {
            if (updatingMonitoring == null)
            {
                throw new InvalidOperationException("The OptionsUpdating demo handler is not attached.");
            }

            updatingMonitoring.OptionsUpdating -= OnOptionsUpdating;
            updatingMonitoring = null;
        }

        private static void OnOptionsUpdated(object sender, OptionsUpdatedEventArgs e)
        {
            var text = new StringBuilder("Options updated:");
            // A null pair list prints only the heading; a missing description prints as an empty
            // name, for example ' -> New'.
            foreach (var pair in e.UpdatedOptionPairs ?? Enumerable.Empty<UpdatedOptionPair>())
            {
                text.AppendLine().AppendFormat("{0} -> {1}", pair.OldOptionDescription?.Name, pair.CurrentOptionDescription?.Name);
            }

            MessageBox.Show(text.ToString(), "OptionsUpdated", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static void OnOptionsUpdating(object sender, OptionsUpdatingCancelEventArgs e)
        {
            var text = new StringBuilder("Options to be updated:");
            foreach (var pair in e.UpdatingOptionPairs ?? Enumerable.Empty<UpdatingOptionPair>())
            {
                text.AppendLine().AppendFormat("{0} -> {1}", pair.CurrentOptionDescription?.Name, pair.NewOptionDescription?.Name);
            }

            text.AppendLine().AppendLine().Append("Continue with the update?");
            // Any answer other than Yes sets Cancel to true and so requests that the update be
            // cancelled.
            e.Cancel = MessageBox.Show(text.ToString(), "OptionsUpdating", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
        }
    }
}
