/*
 * Registers a global command that opens the online cell definition editor and manages the lifetime
 * of the editor window. Initialize must run first, because it builds the dependency container that
 * later creates the view and its view model. The command is visible only while the active
 * workspace is named "WorkspaceAdministration". Running it either opens the view in an editor
 * window or activates an open editor that already shows that view type. When the window closes,
 * the view's control is disposed.
 */
using System;
using System.Linq;
using System.Windows;

using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.KrcOnline.CellDefinitionEditor.Configuration;
using BelneVel.KrcOnline.CellDefinitionEditor.View;
using BelneVel.KrcOnline.CellDefinitionEditor.ViewModel;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.CellDefinitionEditor
{
    // ReSharper disable once InconsistentNaming
    public class OnlineCellDefinitionComponent : SyritiaComponent
    {
        private Command[] commands;
        private Container container;
        private IUIFramework2 uiFramework;
        private IWorkspaceManagement workspaceManagement;


        /// <summary>
        /// The command array is built once, on first access, and reused afterwards.
        /// </summary>
        public override System.Collections.IEnumerable Commands
        {
            get
            {
                if (commands == null)
                {
                    InitializeCommands();
                }
                return commands;
            }
        }

        /// <summary>
        /// Framework services are looked up once and cached; a lookup that returns null is repeated
        /// on the next access.
        /// </summary>
        public IUIFramework2 UiFramework => uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);

        private IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                if (workspaceManagement == null)
                {
                    workspaceManagement = GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;
                }
                return workspaceManagement;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // container initialization
            container = new Container(ComponentFramework);
            // OpenOnlineCellEditor relies on these registrations to build the view together with
            // its view model.
            container.Register<IUserRequest, UserRequest>();
            container.Register<OnlineCellDefinitionViewModel, OnlineCellDefinitionViewModel>();
        }

        private void FrameOnClosed(object sender, EventArgs eventArgs)
        {
            if (sender is IEditorFrame2 frame)
            {
                // Unsubscribing first stops the component from holding on to the closed frame;
                // disposing the control releases the view and, for OnlineCellDefinitionView, its
                // view model.
                frame.Closed -= FrameOnClosed;

                (frame.Control as IDisposable)?.Dispose();
            }
        }

        private CommandStates GetOpenOnlineCellEditorCommandState(object context, object[] parameters)
        {
            // A missing service or no active workspace hides the command instead of failing.
            if (WorkspaceManagement == null || WorkspaceManagement.ActiveWorkspace == null ||
                WorkspaceManagement.ActiveWorkspace.SystemName != "WorkspaceAdministration")
            {
                return CommandStates.Invisible;
            }

            return CommandStates.Visible;
        }

        private void InitializeCommands()
        {
            commands = new Command[]
            {
                new GlobalSyritiaCommand("BelneVel.OpenOnlineCellEditorCommand", OpenOnlineCellEditor, GetOpenOnlineCellEditorCommandState)
            };
        }

        private void OpenOnlineCellEditor(object context, object[] parameters)
        {
            var view = container.Create<OnlineCellDefinitionView>();
            OpenView(view, "OnlineCellDefinitionView", "WindowCellAdmin.Icon");
        }

        private void OpenView(FrameworkElement control, string title, string iconName)
        {
            if (control == null)
            {
                return;
            }

            // search for existing editor
            var searchEditor = UiFramework.Editors.FirstOrDefault(x => x.Control.GetType() == control.GetType());
            // Editors are matched only by control type, so repeated opens reuse the first editor
            // of that type and the new control is not shown.
            if (searchEditor != null)
            {
                searchEditor.Activate();
                return;
            }

            try
            {
                IEditorFrame2 editorWindow = UiFramework.OpenEditorWindow(title, control);
                // The title is also the resource key for the caption shown to the user.
                editorWindow.Caption = Resources.ResourceManager.GetString(title);
                if (iconName != null)
                {
                    editorWindow.IconName = iconName;
                }

                // The Closed handler is attached after EndInit; errors while opening are only
                // logged, so the command never throws to its caller.
                editorWindow.EndInit();
                editorWindow.Closed += FrameOnClosed;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }
    }
}
