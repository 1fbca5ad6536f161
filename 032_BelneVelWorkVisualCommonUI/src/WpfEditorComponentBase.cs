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
    /// Component that shows one WPF view as an editor window, bound to a view model it creates by type name. Its
    /// command "&lt;component type&gt;.Command" opens the editor in the listed workspaces; a second open activates it.
    /// </summary>
    /// <typeparam name="TView">The view shown in the editor window.</typeparam>
    public abstract class WpfEditorComponentBase<TView> : SyritiaComponent where TView : WPFViewBase, new()
    {
        private readonly bool needsOpenSolution;
        private readonly string viewModelName;
        private readonly string[] workspaces;
        private readonly string iconName;
        private IEditorFrame2 editorFrame;
        private TView view;
        private ViewModelBase viewModel;

        /// <param name="needsOpenSolution">The open command is enabled only while a solution is open.</param>
        /// <param name="viewModelName">Full type name of the view model (looked up in the component's assembly first).</param>
        /// <param name="workspaces">System names of the workspaces the editor opens in; null for every workspace.</param>
        /// <param name="iconName">Icon of the editor window.</param>
        protected WpfEditorComponentBase(bool needsOpenSolution, string viewModelName, string[] workspaces, string iconName)
        {
            this.needsOpenSolution = needsOpenSolution;
            this.viewModelName = viewModelName;
            this.workspaces = workspaces;
            this.iconName = iconName;
        }

        public override IEnumerable Commands
            => new List<Command> { new GlobalSyritiaCommand(this.CommandName, this.Open, this.GetOpenCommandState) };

        public string CommandName => this.GetType().FullName + ".Command";

        public virtual string Caption => this.CommonResourceService?.GetString(this.GetType().FullName + ".Caption", this.GetType().Name) ?? this.GetType().Name;

        /// <summary>The view model of the editor, created on first use.</summary>
        public ViewModelBase ViewModel => this.viewModel ?? (this.viewModel = this.CreateViewModel());

        public bool IsInstanceOpen => this.editorFrame != null;

        public IUIFramework2 UiFramework => this.GetService(typeof(IUIFramework2)) as IUIFramework2;

        public IObjectStore ObjectStore => this.GetService(typeof(IObjectStore)) as IObjectStore;

        protected virtual CommandStates GetOpenCommandState()
        {
            if (this.needsOpenSolution && this.ObjectStore?.Solution?.IsOpen != true)
            {
                return CommandStates.Invalid;
            }

            if (this.workspaces != null)
            {
                var active = (this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement)?.ActiveWorkspace;
                if (active == null || !this.workspaces.Contains(active.SystemName))
                {
                    return CommandStates.Invalid;
                }
            }

            return this.IsInstanceOpen ? CommandStates.Valid | CommandStates.Checked : CommandStates.Valid;
        }

        /// <summary>
        /// Opens the editor, or brings the open one to the front.
        /// </summary>
        protected virtual void Open()
        {
            if (this.editorFrame != null)
            {
                this.editorFrame.Activate();
                return;
            }

            var uiFramework = this.UiFramework ?? throw new ServiceNotFoundException(nameof(IUIFramework2));
            var model = this.ViewModel;
            model.Connect();
            this.view = new TView { ServiceProvider = this.Site };
            this.view.Connect(model, this.GetType().Name, null);
            this.editorFrame = uiFramework.OpenEditorWindow(this.GetType().Name, this.view);
            this.editorFrame.Caption = this.Caption;
            this.editorFrame.IconName = this.iconName;
            this.editorFrame.Closed += this.OnEditorClosed;
            this.editorFrame.EndInit();
        }

        protected virtual void Close()
        {
            this.editorFrame?.Close();
        }

        private ViewModelBase CreateViewModel()
        {
            var type = this.GetType().Assembly.GetType(this.viewModelName)
                       ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(this.viewModelName)).FirstOrDefault(t => t != null)
                       ?? throw new TypeLoadException("View model " + this.viewModelName + " not found.");
            var model = (ViewModelBase)Activator.CreateInstance(type);
            model.Site = this.Site;
            model.Initialize();
            return model;
        }

        private void OnEditorClosed(object sender, EventArgs e)
        {
            this.editorFrame.Closed -= this.OnEditorClosed;
            this.editorFrame = null;
            this.view?.Disconnect();
            this.view = null;
            this.viewModel?.Disconnect();
        }
    }
}
