/*
 * Supplies an action that opens the options page by running the host command manager's options
 * command for the active workspace.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syritia.UIFramework;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    [UsedImplicitly]
    public class OptionsOpener : IOptionsOpener
    {
        public OptionsOpener([NotNull] ISyritiaCommandManager commandManager,
            [NotNull] IWorkspaceManagement workspaceManagement)
        {
            if (commandManager == null)
            {
                throw new ArgumentNullException(nameof(commandManager));
            }

            if (workspaceManagement == null)
            {
                throw new ArgumentNullException(nameof(workspaceManagement));
            }

            // The workspace is read when the action runs, not when it is built, so the command
            // always targets whichever workspace is active at that moment.
            OpenOptionsPage = () =>
                commandManager.Execute("Extras.Options",
                    workspaceManagement.ActiveWorkspace.SystemName);
        }

        [ExcludeFromCodeCoverage]
        public Action OpenOptionsPage { get; }
    }
}
