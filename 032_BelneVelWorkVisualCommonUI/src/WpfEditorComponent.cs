using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;

namespace BelneVel.WorkVisualCommonUI
{
    /// <summary>
    /// Component that shows one WPF view as an editor window of the UI framework. Its open command
    /// ("&lt;DocumentType&gt;.Open") creates the view, connects it to the component's view model and
    /// opens it; a second open activates the editor that is already there.
    /// </summary>
    /// <typeparam name="TView">The view shown in the editor window.</typeparam>
    public abstract class WpfEditorComponent<TView> : SyritiaComponent where TView : WPFViewBase, new()
    {
        private const string ActiveControllerContextName = "BelneVel.ActiveDeviceController";

        private readonly string documentType;
        private readonly string iconName;
        private readonly bool needsActiveController;
        private IContext activeControllerContext;
        private IEditorFrame2 editorFrame;
        private IView view;

        /// <param name="documentType">Document type of the editor and prefix of the open command; null takes the type name.</param>
        /// <param name="iconName">Icon of the editor window.</param>
        /// <param name="workspaces">Workspaces the editor belongs to.</param>
        /// <param name="needsActiveController">The open command is enabled only while a controller is active.</param>
        protected WpfEditorComponent(string documentType, string iconName, IEnumerable<string> workspaces, bool needsActiveController)
        {
            this.documentType = documentType ?? this.GetType().Name;
            this.iconName = iconName;
            this.needsActiveController = needsActiveController;
        }

        public virtual string Caption => this.CommonResourceService?.GetString(this.documentType + ".Caption", this.documentType) ?? this.documentType;

        public override IEnumerable Commands => this.InitializeCommands();

        public virtual bool IsEditorOpen => this.editorFrame != null;

        public IDeviceController ActiveController => this.ActiveControllerContext?.Value as IDeviceController;

        public IContext ActiveControllerContext => this.activeControllerContext ?? (this.activeControllerContext = this.UiFramework?.GetContext(ActiveControllerContextName));

        public IUIFramework2 UiFramework => this.GetService(typeof(IUIFramework2)) as IUIFramework2;

        public IObjectStore ObjectStore => this.GetService(typeof(IObjectStore)) as IObjectStore;

        /// <summary>
        /// Wraps a WPF element for a WinForms page (import/export wizard pages, dialogs).
        /// </summary>
        public static ElementHost CreateElementHost(UIElement element)
        {
            return new ElementHost { Dock = DockStyle.Fill, Child = element };
        }

        public override void Initialize()
        {
            base.Initialize();
            if (this.ActiveControllerContext != null)
            {
                this.ActiveControllerContext.ValueChanged += this.OnActiveControllerChanged;
            }
        }

        /// <summary>
        /// Opens the editor, or brings the open one to the front.
        /// </summary>
        public virtual void Open()
        {
            if (this.editorFrame != null)
            {
                this.editorFrame.Activate();
                return;
            }

            var uiFramework = this.UiFramework ?? throw new ServiceNotFoundException(nameof(IUIFramework2));
            this.view = this.GetView();
            this.view.ServiceProvider = this.Site;
            this.view.Connect(this.GetViewModel(), this.documentType, null);
            this.editorFrame = uiFramework.OpenEditorWindow(this.documentType, this.view);
            this.editorFrame.Caption = this.Caption;
            this.editorFrame.IconName = this.iconName;
            this.editorFrame.Closed += this.OnEditorClosed;
            this.editorFrame.EndInit();
        }

        protected IEnumerable InitializeCommands()
        {
            return new List<Command> { new GlobalSyritiaCommand(this.documentType + ".Open", (c, p) => this.Open(), this.GetOpenCommandState) };
        }

        protected virtual CommandStates GetOpenCommandState(object context, params object[] parameters)
        {
            return !this.needsActiveController || this.ActiveController != null ? CommandStates.Enabled : CommandStates.Disabled;
        }

        protected virtual IView GetView()
        {
            return new TView();
        }

        protected abstract ViewModelBase GetViewModel();

        protected virtual void CloseEditor()
        {
            this.editorFrame?.Close();
        }

        /// <summary>
        /// Closes the editor when no controller is active any more.
        /// </summary>
        protected virtual void OnActiveControllerChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (this.needsActiveController && this.ActiveController == null)
            {
                this.CloseEditor();
            }
        }

        private void OnEditorClosed(object sender, EventArgs e)
        {
            this.editorFrame.Closed -= this.OnEditorClosed;
            this.editorFrame = null;
            this.view?.Disconnect();
            this.view = null;
        }
    }
}
