/*
 * Adds a command-driven editor window for the additional settings of a device controller. The
 * command state allows opening only while a solution is open and the single selected object is a
 * device controller. Opening the editor creates a view model and an editor window, and keeps the
 * window caption in step with the selected controller. At most one window exists at a time, and
 * closing the solution or the window clears it. The environment setup runs once the framework
 * reports that startup has completed, and it needs the configuration service to be present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices;
using BelneVel.MadaConfig.View.AdditionalSettings;
using BelneVel.MadaConfig.ViewModel;

namespace BelneVel.MadaConfig
{
    public class AdditionalSettingsComponent : SyritiaComponent, IServiceProvider
    {
        private IEditorFrame2 editor;
        private EditorHost host;
        private IObjectStore objectStore;
        private IUIFramework2 uiFramework;
        private VMAdditionalSettingsEditor viewModel;

        private MessageLogger MessageLog { get; set; }

        /// <summary>
        /// Resolved on first use and cached in the field. A later call reuses the first result.
        /// </summary>
        private IObjectStore ObjectStore => objectStore ??= this.GetService<IObjectStore>();

        private IUIFramework2 UiFramework => uiFramework ??= GetService(typeof(IUIFramework2)) as IUIFramework2;

        /// <summary>
        /// This public forwarder lets the component act as the IServiceProvider that is handed to
        /// the view model when the editor opens.
        /// </summary>
        public new object GetService(Type service)
        {
            return base.GetService(service);
        }

        public void InitComponentEnvironment()
        {
            // The configuration service is only checked for here, not used. If it is missing,
            // setup stops before the logger and the solution-closed handler are set up.
            if (!(GetService(typeof(ISyritiaConfigurationService)) is ISyritiaConfigurationService))
            {
                throw new ServiceNotFoundException(nameof(ISyritiaConfigurationService));
            }

            MessageLog = new MessageLogger("General", "BelneVel.MadaConfig.Properties.Resources");
            ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The environment is set up on StartupCompleted, not during Initialize.
            ComponentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
            ComponentFramework.Terminated += ComponentFramework_Terminated;
        }

        /// <summary>
        /// Enabled only when three things hold: a solution exists and is open, exactly one object
        /// resolves from the selection, and that object is a device controller.
        /// </summary>
        private CommandStates AdditionalSettingsEditorCommandState(object context, params object[] parameters)
        {
            if (ObjectStore.Solution == null || !ObjectStore.Solution.IsOpen)
            {
                return CommandStates.Disabled;
            }

            var singleSelectedObject = GetSingleSelectedObject();
            if (singleSelectedObject == null)
            {
                return CommandStates.Disabled;
            }

            if (!((singleSelectedObject as IDeviceController) is IDeviceController))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private void CloseEditor()
        {
            // Setting the field to null marks that no window is open, so the next open request
            // builds a new one.
            if (editor != null)
            {
                editor.Close();
                viewModel.Close();
                editor = null;
            }
        }

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            InitComponentEnvironment();
        }

        /// <summary>
        /// For example, a selected object with DisplayName "Controller1" and a resource caption
        /// "Additional Settings" gives "[Controller1] Additional Settings". With no selection, only
        /// the resource caption is used.
        /// </summary>
        private string GetCaption(INamedDomainObject domainObject = null)
        {
            var defaultCaption = CommonResourceService.GetString(GetType().FullName + ".Caption");

            var selectedObject = domainObject ?? GetSingleSelectedObject();
            return selectedObject != null ? string.Format("[{0}] ", selectedObject.DisplayName) + defaultCaption : defaultCaption;
        }

        private INamedDomainObject GetSingleSelectedObject()
        {
            return UiFramework.GetSingleSelectedObject() as INamedDomainObject;
        }

        private void ComponentFramework_Terminated(object sender, EventArgs e)
        {
        }

        private void OnEditorClosed(object sender, CancelEventArgs e)
        {
            // The window is closing on its own, so only the view model is closed and the field is
            // cleared.
            viewModel.Close();
            editor = null;
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            CloseEditor();
        }

        private void OpenAdditionalSettingsEditor(object context, params object[] parameters)
        {
            // An open window is brought to the front instead of opening a second one.
            if (editor != null)
            {
                editor.Activate();
                return;
            }

            // A device controller passed as a command parameter becomes the current selection
            // before the view model is built.
            SetSelection(parameters);

            viewModel = new VMAdditionalSettingsEditor(this); 

            // Reading UiFramework here fills the uiFramework field, which the next lines use
            // directly.
            UiFramework.SelectedObjectChanged += UiFrameworkSelectedObjectChanged;
            host = new EditorHost(viewModel);
            editor = uiFramework.OpenEditorWindow("AdditionalSettingsEditor", host);
            editor.Caption = GetCaption();
            editor.EndInit();
            editor.Closing += OnEditorClosed;
        }

        private void SetSelection(IEnumerable<object> parameters)
        {
            if (parameters == null)
            {
                return;
            }

            // Only the first device controller among the parameters is used. If there is none, the
            // current selection stays as it is.
            var selectedDeviceController = parameters.OfType<IDeviceController>().FirstOrDefault();
            if (selectedDeviceController != null)
            {
                UiFramework.SelectedObject = new SelectionObject(selectedDeviceController);
            }
        }

        private void UiFrameworkSelectedObjectChanged(object sender, EventArgs e)
        {
            var activeDevice = UiFramework.GetSingleSelectedObject() as IDeviceController;
            // The caption is refreshed only when the new selection is a device controller and a
            // window is open.
            if (activeDevice != null && editor != null)
            {
                editor.Caption = GetCaption(activeDevice);
            }
        }
    }
}
