using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Common.ViewModel;

namespace BelneVel.WorkVisualCommonUI
{
    /// <summary>
    /// Component that shows one WPF view, connected to a view model component of the framework, as an
    /// editor window. Its open command ("&lt;view type name&gt;.Open") opens the editor, or brings the open
    /// one to the front while only one instance is allowed; the editor closes with the solution.
    /// </summary>
    /// <typeparam name="TView">The view shown in the editor window.</typeparam>
    public abstract class WpfEditorComponentBase<TView> : SyritiaComponent where TView : WPFViewBase, new()
    {
        private readonly bool allowMultipleInstances;
        private readonly string viewModelName;
        private readonly string iconName;
        private readonly List<IEditorFrame2> editorFrames = new List<IEditorFrame2>();

        /// <param name="allowMultipleInstances">Each open command opens another editor; false activates the open one.</param>
        /// <param name="viewModelName">Name of the view model component in the component configuration.</param>
        /// <param name="workspaces">Workspaces the editor belongs to; null for all.</param>
        /// <param name="iconName">Icon of the editor window.</param>
        protected WpfEditorComponentBase(bool allowMultipleInstances, string viewModelName, IEnumerable<string> workspaces, string iconName)
        {
            this.allowMultipleInstances = allowMultipleInstances;
            this.viewModelName = viewModelName;
            this.Workspaces = workspaces?.ToList();
            this.iconName = iconName;
        }

        public override IEnumerable Commands => new Command[] { new GlobalSyritiaCommand(this.DocumentType + ".Open", (c, p) => this.Open(), (c, p) => this.GetOpenCommandState()) };

        /// <summary>Document type of the editor windows: the name of the view type.</summary>
        public string DocumentType => typeof(TView).Name;

        public IList<string> Workspaces { get; }

        public virtual string Caption => this.CommonResourceService?.GetString(this.DocumentType + ".Caption", this.DocumentType) ?? this.DocumentType;

        public IUIFramework2 UiFramework => this.GetService(typeof(IUIFramework2)) as IUIFramework2;

        public IObjectStore ObjectStore => this.GetService(typeof(IObjectStore)) as IObjectStore;

        /// <summary>True while an editor of this component is open.</summary>
        protected bool IsInstanceOpen => this.editorFrames.Count > 0;

        /// <summary>The view model component named at construction.</summary>
        protected ViewModelBase ViewModel => this.ComponentFramework?.GetComponent(this.viewModelName) as ViewModelBase;

        public override void Initialize()
        {
            base.Initialize();
            var store = this.ObjectStore;
            if (store != null)
            {
                store.Solution.SolutionClosed += (s, e) => this.Close();
            }
        }

        /// <summary>
        /// The state of the open command: enabled; checked while an editor is open.
        /// </summary>
        protected virtual CommandStates GetOpenCommandState()
        {
            return this.IsInstanceOpen ? CommandStates.Enabled | CommandStates.Checked : CommandStates.Enabled;
        }

        /// <summary>
        /// Opens an editor with a new view connected to the view model.
        /// </summary>
        protected virtual void Open()
        {
            if (this.IsInstanceOpen && !this.allowMultipleInstances)
            {
                this.editorFrames[0].Activate();
                return;
            }

            var uiFramework = this.UiFramework ?? throw new ServiceNotFoundException(nameof(IUIFramework2));
            var viewModel = this.ViewModel ?? throw new ServiceNotFoundException(this.viewModelName);
            var view = new TView();
            ((IView)view).ServiceProvider = this.Site;
            ((IView)view).Connect(viewModel, this.DocumentType, null);
            var frame = uiFramework.OpenEditorWindow(this.DocumentType, view);
            frame.Caption = this.Caption;
            frame.IconName = this.iconName;
            frame.Closing += (s, e) => e.Cancel = !this.CanCloseView(view);
            frame.Closed += (s, e) =>
            {
                this.editorFrames.Remove(frame);
                ((IView)view).Disconnect();
            };
            this.editorFrames.Add(frame);
            frame.EndInit();
        }

        /// <summary>
        /// Closes every editor of this component.
        /// </summary>
        protected virtual void Close()
        {
            foreach (var frame in this.editorFrames.ToList())
            {
                frame.Close();
            }
        }

        /// <summary>
        /// False keeps the editor of the view open (e.g. unsaved input).
        /// </summary>
        protected virtual bool CanCloseView(IView view)
        {
            return view.CanDisconnect;
        }
    }
}
