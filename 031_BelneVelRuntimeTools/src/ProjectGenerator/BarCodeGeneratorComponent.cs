/*
 * Registers one command that opens a barcode generator editor window and ties those windows to
 * host events. The command shows Checked while any open editor hosts a BarCodeGeneratorView, so
 * its state comes from the host's editor list rather than from the view field. Services are
 * fetched on first use and cached, and one configuration object is built once and passed to every
 * view opened. The solution-close and workspace-load hooks are attached only in StartupCompleting,
 * which Initialize subscribes to, and a service that is unavailable then is skipped.
 */
using System.Collections;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;

namespace BelneVel.RuntimeTools.ProjectGenerator
{
    /// <summary>
    ///   Provides a Barcode like that of RDW/Jigfdt/Fxw
    /// </summary>
    public class BarCodeGeneratorComponent : SyritiaComponent
    {
        #region Fields

        private IEditorFrame2 editor;

        private IObjectStore objectStore;

        private ProjectGeneratorConfiguration projectGeneratorConfiguration;

        private IUIFramework2 uiFramework;

        private BarCodeGeneratorView view;

        private IWorkspaceManagement workspaceManagement;

        #endregion

        #region Properties

        /// <summary>
        /// A new command array is built on every read; the command opens a window through
        /// OpenBarcodeGenerator and takes its check state from BarcodeGeneratorCommadState.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                return new[]
                {
                    new RuntimeToolsCommand("RuntimeTools.BarCodeGenerator", OpenBarcodeGenerator, BarcodeGeneratorCommadState)
                };
            }
        }

        protected IUIFramework2 UIFramework
        {
            // The service is cached only once GetService returns non-null; a null result leaves
            // the field null, so the lookup is tried again on the next read.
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
                // Built once from ConfigurationService, whose constructor loads the stored
                // settings; every view opened later is handed this same instance.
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

            // The remaining subscriptions happen in StartupCompleting, not here.
            ComponentFramework.StartupCompleting += StartupCompleting;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns Checked as soon as one editor hosts a BarCodeGeneratorView, so opening a second
        /// window leaves the state unchanged.
        /// </summary>
        private CommandStates BarcodeGeneratorCommadState()
        {
            foreach (var editor in UIFramework.Editors)
            {
                if (editor.Control is BarCodeGeneratorView)
                {
                    return CommandStates.Checked;
                }
            }

            return CommandStates.Unchecked;
        }

        private void OpenBarcodeGenerator()
        {
            // Each call opens a new window; view and editor are overwritten and track only the
            // latest one, while earlier windows keep their own editor_Closed subscription.
            view = new BarCodeGeneratorView(ComponentFramework, ProjectGeneratorConfiguration);

            editor = UIFramework.OpenEditorWindow("BarCode Generator", view);
            editor.Closed += editor_Closed;
            editor.Caption = "BarCode Generator";
            editor.IconName = "Fluxx";
            editor.EndInit();
        }

        private void SolutionClosed(object sender, System.EventArgs e)
        {
            // The matching editors are copied to a list first, so closing them does not modify the
            // collection being enumerated.
            var view = UIFramework.Editors.Where(x => x.Control is BarCodeGeneratorView).ToList();
            for (var i = view.Count - 1; i >= 0; i--)
            {
                view[i].CloseWithoutCheck();
            }
        }

        private void StartupCompleting(object sender, System.EventArgs e)
        {
            // Null when the service is not registered; solution-close cleanup is then not
            // attached.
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
            // Only a workspace whose SystemName is exactly "WorkspaceProgramming" makes barcode
            // windows visible again; any other workspace leaves them as they are.
            if (e.Workspace.SystemName == "WorkspaceProgramming")
            {
                foreach (var editor in UIFramework.Editors)
                {
                    if (editor.Control is BarCodeGeneratorView)
                    {
                        editor.Visible = true;
                    }
                }
            }
        }

        private void editor_Closed(object sender, System.EventArgs e)
        {
            // The direct casts hold because this handler is attached only in OpenBarcodeGenerator,
            // to editors hosting a BarCodeGeneratorView.
            var closedEditor = (IEditorFrame2)sender;
            var closedView = (BarCodeGeneratorView)closedEditor.Control;
            closedView.SaveConfiguration();
            // The field is cleared only when the most recently opened window closes; closing an
            // older window keeps it pointing at the newer view.
            if (view == closedView)
            {
                view = null;
            }
            // Detaching drops the editor's reference to this component's handler.
            closedEditor.Closed -= editor_Closed;
        }

        #endregion
    }
}
