/*
 * Rollout commands work from the rollout editors open in the UI framework: each frame's control
 * and DataContext are read to find the rollouts they hold. Name lookups search those rollouts, and
 * rollout targets are built from the selected update targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Syritia.UIFramework;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// The opened rollouts are the contexts of the rollout editors among the UI framework's editors.
    /// </summary>
    internal partial class CommandMediator
    {
        public IRollout GetRollout(string name)
        {
            // Case-insensitive with the invariant culture. When names repeat, the first open
            // editor wins; without a match the result is null.
            return GetOpenedRollouts().FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }

        public IEnumerable<IRollout> GetOpenedRollouts()
        {
            var rollouts = new List<IRollout>();
            foreach (IEditorFrame2 frame in UiFramework.Editors)
            {
                // Frames whose window, control or DataContext is not of the expected type yield
                // null and are skipped.
                var context = ((frame as IFrameworkWindow2)?.Control as UserControl)?.DataContext as IContextDescriptor;
                if (context?.Context is IRollout rollout)
                {
                    rollouts.Add(rollout);
                }
            }

            return rollouts;
        }

        public IEnumerable<TargetConnectionInfo> GetRolloutTargets()
        {
            // Each target's address, server name and credentials are copied, and the result is
            // materialized, so later changes to the selection do not affect it.
            return GetSelectedUpdateTargets()
                .Select(t => new TargetConnectionInfo(t.TargetInfo.Address)
                {
                    ServerName = t.TargetInfo.ServerName,
                    Password = t.TargetInfo.Password,
                    Username = t.TargetInfo.Username
                })
                .ToList();
        }
    }
}
