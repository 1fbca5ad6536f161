/*
 * Supplies go-to targets for every file of every repository the repository manager returns, but
 * only while the active workspace's system name is "WorkspaceAdministration". Provide walks
 * repositories and files lazily and ranks each target in CreateGotoTarget. Jump records the chosen
 * item's repository name in lastSelectedRepositoryName, which later rankings read, then runs the
 * "KrlEditor.Open" command and a framework jump to a filejump URI for the same path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual.GotoProvider
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides files of all file repositories as go-to targets.
    /// </summary>
    public class RepositoriesProvider : IGotoProvider
    {
        private readonly ISyritiaCommandManager commandManager;

        private readonly IRepositoryManager repositoryManager;

        private readonly IUIFramework2 uiFramework2;

        private readonly IWorkspaceManagement workspaceManagement;

        /// <summary>
        /// Set only by Jump, so the last-selected bonus in CreateGotoTarget starts to apply after
        /// the first jump.
        /// </summary>
        private string lastSelectedRepositoryName;

        public RepositoriesProvider(
            IWorkspaceManagement workspaceManagement,
            IRepositoryManager repositoryManager,
            IUIFramework2 uiFramework2,
            ISyritiaCommandManager commandManager)
        {
            this.workspaceManagement = workspaceManagement;
            this.repositoryManager = repositoryManager;
            this.uiFramework2 = uiFramework2;
            this.commandManager = commandManager;
        }

        /// <inheritdoc />
        public string Name => nameof(RepositoriesProvider);

        /// <inheritdoc />
        public bool CanProvide()
        {
            return workspaceManagement.ActiveWorkspace is not null && workspaceManagement.ActiveWorkspace.SystemName == "WorkspaceAdministration";
        }

        /// <inheritdoc />
        public void Jump(IGotoTarget jumpTarget)
        {
            // Targets from other providers, or ones without a repository item as tag, are ignored
            // without error.
            if (jumpTarget is not GotoTarget gotoJumpTarget) return;
            if (gotoJumpTarget.Tag is not IRepositoryItem repositoryItem) return;

            lastSelectedRepositoryName = repositoryItem.Repository.Name;

            commandManager.GetCommandInfo("KrlEditor.Open").Command.Execute(null, repositoryItem.FullPath);
            uiFramework2.Jump(new Uri($"filejump://{repositoryItem.FullPath}"), repositoryItem);
        }

        [SuppressMessage("ReSharper", "CognitiveComplexity")]
        /// <inheritdoc />
        public IEnumerable<IGotoTarget> Provide()
        {
            // Provide is an iterator, so this check runs when the sequence is first enumerated,
            // not when Provide is called.
            if (!CanProvide()) yield break;

            foreach (var repository in repositoryManager.GetAllRepositories())
            {
                foreach (var file in repository.GetFiles())
                {
                    yield return CreateGotoTarget(file);
                }
            }
        }

        /// <summary>
        /// Uri.IsFile throws InvalidOperationException for a relative URI, which counts here as not
        /// a file.
        /// </summary>
        private static bool IsRepositoryItem(Uri uri)
        {
            try { return uri.IsFile; }
            catch(InvalidOperationException) { return false; }
        }

        private IGotoTarget CreateGotoTarget(IRepositoryItem repositoryItem)
        {
            // The search text joins repository name, item name and full path, so a query on any of
            // them matches; the item name is the title.
            var target = new GotoTarget(
                $"{repositoryItem.Repository.Name} {repositoryItem.Name} {repositoryItem.FullPath}",
                repositoryItem.Name)
            {
                SubTitle = KnownMirrors.GetDisplayPath(repositoryItem),
                Tag = repositoryItem,
                Icon = Icon.ExtractAssociatedIcon(repositoryItem.FullPath)
            };

            // Offsets are added to the target's starting priority: a file in the editor's current
            // repository that was also last jumped to gets +105, or +95 if its path contains
            // "STEU" (an ordinal, case-sensitive match). GetCurrentRepository is evaluated again
            // for each target.
            if (repositoryItem.Repository == GetCurrentRepository())
            {
                target.Priority += 100;
            }

            if (repositoryItem.FullPath.Contains("STEU"))
            {
                target.Priority -= 10;
            }

            if (repositoryItem.Repository.Name == this.lastSelectedRepositoryName)
            {
                target.Priority += 5;
            }

            return target;
        }

        /// <summary>
        /// Returns null when there is no editor, no document or no file URI, so no target gets the
        /// +100 bonus.
        /// </summary>
        private IFileRepository GetCurrentRepository()
        {
            if (uiFramework2.CurrentEditor is null || uiFramework2.CurrentEditor.Document is null ||
                !IsRepositoryItem(uiFramework2.CurrentEditor.Document.Uri)) return null;

            return repositoryManager.GetRepository(uiFramework2.CurrentEditor.Document.Uri.OriginalString);
        }
    }
}
