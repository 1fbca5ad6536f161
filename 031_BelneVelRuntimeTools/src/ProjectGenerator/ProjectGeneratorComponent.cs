/*
 * Registers a command that opens project generator windows and manages them through host events.
 * Each window gets its own ProjectGeneratorViewmodel, all built on one shared configuration
 * created on first use. The editorViewModels map pairs every open editor with its view model, so
 * closing a window saves that window's own settings. The command shows Checked while any open
 * editor hosts a ProjectGeneratorView. The solution-close and workspace-load hooks are attached in
 * StartupCompleting, which Initialize subscribes to.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    /// <summary>
    ///   Provides an interface which enables automated creation of Projects based on customer requests
    /// </summary>
    public class ProjectGeneratorComponent : SyritiaComponent
    {
        #region Fields

        private IEditorFrame2 fluxxEditor;

        private IObjectStore objectStore;

        private ProjectGeneratorConfiguration projectGeneratorConfiguration;

        private IUIFramework2 uiFramework;

        private ProjectGeneratorView view;

        private ProjectGeneratorViewmodel viewModel;

        /// <summary>
        /// An entry is added in OpenFluxx and removed in FluxxEditorOnClosed, so the map holds
        /// exactly the open windows; unlike the single viewModel field, it still reaches older
        /// windows.
        /// </summary>
        private readonly Dictionary<IEditorFrame2, ProjectGeneratorViewmodel> editorViewModels =
            new Dictionary<IEditorFrame2, ProjectGeneratorViewmodel>();

        private IWorkspaceManagement workspaceManagement;

        #endregion

        #region Properties

        public override IEnumerable Commands
        {
            get
            {
                return new[]
                {
                    new RuntimeToolsCommand("RuntimeTools.ProjectGenerator", OpenFluxx, FluxxCommadState)
                };
            }
        }

        protected IUIFramework2 UIFramework
        {
            // The service is cached only once a non-null value is returned; a null result is
            // looked up again on the next read.
            get { return uiFramework ?? (uiFramework = GetService(typeof (IUIFramework2)) as IUIFramework2); }
        }

        private IObjectStore ObjectStore
        {
            get { return objectStore ?? (objectStore = GetService(typeof (IObjectStore)) as IObjectStore); }
        }

        private ProjectGeneratorConfiguration ProjectGeneratorConfiguration
        {
            get
            {
                // Created once from ConfigurationService, which loads the stored settings; every
                // view model opened later shares this instance.
                return projectGeneratorConfiguration ??
                       (projectGeneratorConfiguration = new ProjectGeneratorConfiguration(ConfigurationService));
            }
        }

        private IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                return workspaceManagement ??
                       (workspaceManagement = GetService(typeof (IWorkspaceManagement)) as IWorkspaceManagement);
            }
        }

        #endregion

        #region Public Methods and Operators

        public override void Initialize()
        {
            base.Initialize();

            ComponentFramework.StartupCompleting += StartupCompleting;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns Checked as soon as one open editor hosts a ProjectGeneratorView; further windows
        /// do not change the state.
        /// </summary>
        private CommandStates FluxxCommadState()
        {
            foreach (var editor in UIFramework.Editors)
            {
                if (editor.Control is ProjectGeneratorView)
                {
                    return CommandStates.Checked;
                }
            }

            return CommandStates.Unchecked;
        }

        private void FluxxEditorOnClosed(object sender, System.EventArgs eventArgs)
        {
            // Settings are saved through the view model of the window being closed, and
            // then the handler is detached.
            var closedEditor = (IEditorFrame2)sender;
            ProjectGeneratorViewmodel closedViewModel;
            // An editor missing from the map saves nothing but still has its handler detached
            // below.
            if (editorViewModels.TryGetValue(closedEditor, out closedViewModel))
            {
                closedViewModel.SaveConfiguration();
                editorViewModels.Remove(closedEditor);
                // The field is cleared only when the latest window closes; otherwise it keeps the
                // newer view model.
                if (closedViewModel == viewModel)
                {
                    viewModel = null;
                }
            }
            closedEditor.Closed -= FluxxEditorOnClosed;
        }

        private void OpenFluxx()
        {
            // Each call builds a fresh view model, view and window; viewModel, view and
            // fluxxEditor are overwritten, so only editorViewModels keeps track of earlier
            // windows.
            viewModel = new ProjectGeneratorViewmodel(ComponentFramework, ProjectGeneratorConfiguration);
            view = new ProjectGeneratorView(viewModel);
            fluxxEditor = UIFramework.OpenEditorWindow("Project Generator", view);
            fluxxEditor.Caption = "Project Generator";
            fluxxEditor.IconName = "Fluxx";
            // The entry is stored before Closed is subscribed and before EndInit, so it already
            // exists when the close handler can look it up.
            editorViewModels[fluxxEditor] = viewModel;
            fluxxEditor.Closed += FluxxEditorOnClosed;
            fluxxEditor.EndInit();
        }

        private void SolutionClosed(object sender, System.EventArgs e)
        {
            // The matching editors are copied to a list before closing, so the enumerated
            // collection is not changed underneath the loop.
            var view = UIFramework.Editors.Where(x => x.Control is ProjectGeneratorView).ToList();
            for (var i = view.Count - 1; i >= 0; i--)
            {
                view[i].CloseWithoutCheck();
            }
        }

        private void StartupCompleting(object sender, System.EventArgs e)
        {
            // Null when the service is not registered, and solution-close cleanup is then skipped.
            if (ObjectStore != null)
            {
                ObjectStore.Solution.SolutionClosed += SolutionClosed;
            }

            if (WorkspaceManagement != null)
            {
                WorkspaceManagement.WorkspaceLoaded += WorkspaceLoaded;
            }
        }

        private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            // Only the "WorkspaceProgramming" workspace makes project generator windows visible
            // again.
            if (e.Workspace.SystemName == "WorkspaceProgramming")
            {
                foreach (var editor in UIFramework.Editors)
                {
                    if (editor.Control is ProjectGeneratorView)
                    {
                        editor.Visible = true;
                    }
                }
            }
        }
        #endregion
    }
}
