/*
 * Hides and restores editors as workspaces close and load. Two workspace system names are
 * recognized: the programming one governs solution-dependent editors and the administration one
 * governs the rest. Any other name, or a missing workspace or name, is ignored. For each match it
 * calls Hide or Show on the editor manager's editors, logs a count, and then toggles Visible on
 * the UI framework's editor windows whose control reports the same solution dependence. Handlers
 * are attached in OnRun and detached on disposal.
 */
namespace BelneVel.EditorsAdapter.Mediators
{
    using System;
    using System.Linq;
    using AtomsServices.Interfaces;
    using CoreUtil.Logging;
    using Common.EditorHandling;
    using JetBrains.Annotations;
    using Syritia.UIFramework;

    /// <summary>
    /// Mediates between <see cref="IWorkspaceManagement"/> and the <see cref="IEditor"/>s.
    /// </summary>
    internal class WorkspaceMediator : ServiceEventMediatorGeneric<IEditorManager, IWorkspaceManagement>
    {
        /// <summary>
        /// Names are compared with Equals, so matching is exact and case-sensitive.
        /// </summary>
        private const string workspaceAdministration = @"WorkspaceAdministration";

        private const string workspaceProgramming = @"WorkspaceProgramming";

        /// <summary>
        /// Guards Dispose so the handlers are detached at most once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceMediator" /> class.
        /// </summary>
        /// <param name="editorManager">The <see cref="IEditorManager" />.</param>
        /// <param name="workspaceManagement">The <see cref="IWorkspaceManagement" />.</param>
        public WorkspaceMediator(IEditorManager editorManager, IWorkspaceManagement workspaceManagement)
                : base(editorManager, workspaceManagement)
        {
        }

        /// <summary>
        /// Gets or sets the <see cref="IUIFramework2"/> to retrieve the doking windows for preventing them from showing wrongfully. 
        /// </summary>
        /// <value>the <see cref="IUIFramework2"/> instance.</value>
        public IUIFramework2 UIFramework { get; set; }

        /// <summary>
        /// Only the programming and administration workspaces lead to any action. Both branches
        /// follow the same order: hide the manager's editors, log if any were hidden, then hide the
        /// matching framework windows.
        /// </summary>
        internal void OnWorkspaceClosed(object sender, WorkspaceEventArgs args)
        {
            if (args.Workspace == null || args.Workspace.SystemName == null)
            {
                return;
            }

            if (args.Workspace.SystemName.Equals(workspaceProgramming))
            {
                // Solution
                var editors = this.Source.Editors.Where(e => e.IsSolutionDependant).ToList();
                foreach (var editor in editors)
                {
                    editor.Hide();
                }

                // The trace line is written only when at least one editor was hidden.
                if (editors.Any())
                {
                    this.TraceLogger.Debug($@"Hided {editors.Count} editors with ExternalFileDocument's");
                }

                // Besides the manager's editors, the framework windows are hidden too, filtered by
                // the same solution-dependent flag.
                this.Hide(solutionDependant: true);

                return;
            }

            // Closing the administration workspace affects only editors that are not
            // solution-dependent.
            if (args.Workspace.SystemName.Equals(workspaceAdministration))
            {
                // Administrtion
                var editors = this.Source.Editors.Where(e => !e.IsSolutionDependant).ToList();
                foreach (var editor in editors)
                {
                    editor.Hide();
                }

                if (editors.Any())
                {
                    this.TraceLogger.Debug($@"Hided {editors.Count} editors with FileSystemDocument's");
                }

                this.Hide(solutionDependant: false);
            }
        }

        /// <summary>
        /// Counterpart of OnWorkspaceClosed, with Show in place of Hide and the same name checks
        /// and order.
        /// </summary>
        internal void OnWorkspaceLoaded(object sender, WorkspaceEventArgs args)
        {
            if (args.Workspace == null || args.Workspace.SystemName == null)
            {
                return;
            }

            if (args.Workspace.SystemName.Equals(workspaceProgramming))
            {
                // Solution
                var editors = this.Source.Editors.Where(e => e.IsSolutionDependant).ToList();
                foreach (var editor in editors)
                {
                    editor.Show();
                }

                if (editors.Any())
                {
                    this.TraceLogger.Debug($@"Restored {editors.Count} editors with ExternalFileDocument's");
                }

                this.Show(solutionDependant: true);

                return;
            }

            if (args.Workspace.SystemName.Equals(workspaceAdministration))
            {
                // Administrtion
                var editors = this.Source.Editors.Where(e => !e.IsSolutionDependant).ToList();
                foreach (var editor in editors)
                {
                    editor.Show();
                }

                if (editors.Any())
                {
                    this.TraceLogger.Debug($@"Restored {editors.Count} editors with FileSystemDocument's");
                }

                this.Show(solutionDependant: false);
            }
        }

        /// <summary>
        /// Dispose all unmanaged resoures.
        /// </summary>
        /// <param name="disposing">Whether the method was called from within the Dispose() or by the destructor.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on the first call and only when disposing is true; any
            // call marks the instance as disposed.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    this.Target.WorkspaceClosed -= this.OnWorkspaceClosed;
                    this.Target.WorkspaceLoaded -= this.OnWorkspaceLoaded;
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Is run when the target is ready.
        /// </summary>
        protected override void OnRun()
        {
            // These are the subscriptions that Dispose removes.
            this.Target.WorkspaceClosed += this.OnWorkspaceClosed;
            this.Target.WorkspaceLoaded += this.OnWorkspaceLoaded;
        }

        private void Hide(bool solutionDependant)
        {
            // Without a UI framework set, only the manager's editors are affected and window
            // visibility is left alone.
            if (this.UIFramework == null)
            {
                return;
            }

            // Only windows that are currently visible are checked. A window whose control is not
            // an IEditorBehavior is never hidden.
            foreach (var editor in this.UIFramework.Editors.Where(e => e.Visible))
            {
                if (solutionDependant)
                {
                    // The flag compared here is the control's own SolutionDependant, not the
                    // editor manager's IsSolutionDependant.
                    var editorBehavior = editor.Control as IEditorBehavior;
                    if (editorBehavior != null && editorBehavior.SolutionDependant)
                    {
                        editor.Visible = false;
                    }
                }
                else
                {
                    var editorBehavior = editor.Control as IEditorBehavior;
                    if (editorBehavior != null && !editorBehavior.SolutionDependant)
                    {
                        editor.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Works like Hide: when a UI framework is set, hidden windows whose control's
        /// SolutionDependant matches the argument are made visible again.
        /// </summary>
        private void Show(bool solutionDependant)
        {
            if (this.UIFramework == null)
            {
                return;
            }

            // For example, Show(true) makes visible a hidden window whose IEditorBehavior reports
            // SolutionDependant true, and leaves hidden one that reports false.
            foreach (var editor in this.UIFramework.Editors.Where(e => !e.Visible))
            {
                if (solutionDependant)
                {
                    var editorBehavior = editor.Control as IEditorBehavior;
                    if (editorBehavior != null && editorBehavior.SolutionDependant)
                    {
                        editor.Visible = true;
                    }
                }
                else
                {
                    var editorBehavior = editor.Control as IEditorBehavior;
                    if (editorBehavior != null && !editorBehavior.SolutionDependant)
                    {
                        editor.Visible = true;
                    }
                }
            }
        }
    }
}
