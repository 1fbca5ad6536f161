/*
 * Keeps editor visibility, the five numbered start-editor buttons, the last active editor and the
 * selected solution view in step with workspace changes. The constructor reads the per-workspace
 * configuration first and binds each configured editor's open command, then subscribes to the
 * workspace manager's loaded and closed events. On close it records the current editor and
 * solution view and hides editors. On load it rebinds the buttons, shows or auto-opens the
 * configured editors, activates a default one and restores the view. The buttons are found in the
 * command manager under names from DisplayEditorMediatorCommand.ComputeCommandName. The static
 * WorkspaceEditors map is shared by all instances.
 */
namespace BelneVel.BrisaLio.WorkspaceMediator
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using CoreUtil.Logging;

    using Syritia.Components;
    using Syritia.UIFramework;

    using JetBrains.Annotations;

    /// <summary>
    ///     Mediator class for managing editors inside the workspace.
    /// </summary>
    internal class WorkspaceMediator
    {
        /// <summary>
        /// The configuration service must return this section as a WorkspaceMediatorConfiguration
        /// array; any other result leaves every workspace unconfigured.
        /// </summary>
        private const string ConfigurationSectionName = "BelneVel.BrisaLio.WorkspaceMediatorConfiguration";

        /// <summary>
        /// Buttons are numbered 1 through this count, both when creating the commands and when
        /// clearing them.
        /// </summary>
        private const int EditorsCount = 5;

        /// <summary>
        /// The value of this context is saved when a workspace closes and written back when it
        /// loads again.
        /// </summary>
        private const string SelectedSolutionViewContextName = "Syritia.ObjectStore.SelectedSolution";

        private readonly ISyritiaCommandManager commandManager;

        private readonly ISyritiaConfigurationService configurationService;

        /// <summary>
        /// Keyed by workspace SystemName; the value may be null when no editor was current at
        /// close.
        /// </summary>
        private readonly IDictionary<string, IEditorFrame2> lastActiveEditors;

        /// <summary>
        /// Seeded from each configuration's DefaultSolutionView, then overwritten with the context
        /// value whenever a workspace closes.
        /// </summary>
        private readonly IDictionary<string, string> lastActiveSolutionView;

        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// Maps each editor hidden by HideEditors to the workspace that hid it, so ShowEditors
        /// restores only that workspace's editors. Being static, it is shared by every mediator
        /// instance.
        /// </summary>
        private static readonly Dictionary<IEditorFrame2, string> WorkspaceEditors =
            new Dictionary<IEditorFrame2, string>();

        /// <summary>
        /// Keyed by WorkspaceName; a later configuration entry with the same name replaces the
        /// earlier one.
        /// </summary>
        private IDictionary<string, WorkspaceMediatorConfiguration> configuration;

        /// <summary>
        /// Stays null until Commands is first read.
        /// </summary>
        private IList<Command> displayEditorMediatorCommands;

        private IContext selectedSolutionViewContext;

        private IOutputWindow traceLogger;

        /// <summary>
        ///     Initializes a new instance of the <see cref="WorkspaceMediator" /> class.
        /// </summary>
        /// <param name="configurationService">
        ///     The configuration service.
        /// </param>
        /// <param name="uiFramework">
        ///     The UI framework.
        /// </param>
        /// <param name="commandManager">
        ///     The command manager.
        /// </param>
        /// <param name="workspaceManager">
        ///     The workspace manager.
        /// </param>
        public WorkspaceMediator(
            ISyritiaConfigurationService configurationService, 
            IUIFramework2 uiFramework, 
            ISyritiaCommandManager commandManager, 
            IWorkspaceManagement workspaceManager)
        {
            this.uiFramework = uiFramework;
            this.commandManager = commandManager;
            this.configurationService = configurationService;

            // The capacity of 3 is only an initial size; both dictionaries grow as needed.
            this.lastActiveSolutionView = new Dictionary<string, string>(3);
            this.lastActiveEditors = new Dictionary<string, IEditorFrame2>(3);

            // OnWorkspaceLoaded and OnWorkspaceClosed index this configuration, so it is filled
            // before the handlers are attached.
            this.InitializeConfiguration();

            workspaceManager.WorkspaceLoaded += this.OnWorkspaceLoaded;
            workspaceManager.WorkspaceClosed += this.OnWorkspaceClosed;
        }

        /// <summary>
        ///     Gets the commands.
        /// </summary>
        public IEnumerable<Command> Commands
        {
            get
            {
                // Built on first access; later reads return the same five command instances.
                if (this.displayEditorMediatorCommands == null)
                {
                    this.InitializeCommands();
                }

                return this.displayEditorMediatorCommands;
            }
        }

        private IContext SelectedSolutionViewContext
        {
            get
            {
                if (this.selectedSolutionViewContext == null)
                {
                    // The result is cached, but a null result is looked up again on the next
                    // access.
                    this.selectedSolutionViewContext =
                        this.uiFramework.GetContext(SelectedSolutionViewContextName);
                }

                return this.selectedSolutionViewContext;
            }
        }

        private IOutputWindow TraceLogger
        {
            get
            {
                // Created on first use and reused for every later log line.
                return this.traceLogger ?? (this.traceLogger = OutputWindow.GetInstance("BelneVel.BrisaLio"));
            }
        }

        /// <summary>
        ///     Hides all editors associated with a workspace.
        /// </summary>
        /// <param name="openEditors">
        ///     The open editors. Must not be <see langword="null" />.
        /// </param>
        /// <param name="workspaceEditors">
        ///     The workspace editors. Must not be <see langword="null" />.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="openEditors" /> is a
        ///     <see langword="null" />
        ///     .
        ///         - or -
        ///     <paramref name="workspaceEditors" /> is a
        ///     <see langword="null" />
        ///     .
        /// </exception>
        internal static void HideEditorsAssociatedWithWorkspace(
            [NotNull] IList<IEditorFrame2> openEditors, 
            [NotNull] IList<string> workspaceEditors)
        {
            if (openEditors == null)
            {
                throw new ArgumentNullException("openEditors");
            }

            if (workspaceEditors == null)
            {
                throw new ArgumentNullException("workspaceEditors");
            }

            // DocumentType is compared with the configured editor names ignoring case, so "SCRIPT"
            // matches "script". Editors that do not match keep their visibility.
            foreach (IEditorFrame2 edf in openEditors)
            {
                if (workspaceEditors.Any(
                    e => e.Equals(edf.DocumentType, StringComparison.InvariantCultureIgnoreCase)))
                {
                    Trace.WriteLine(
                        string.Format(
                            "Editor {0} ({1}) is associated with workspace => hide", 
                            edf.Caption, 
                            edf.DocumentType));
                    // These editors are not recorded in WorkspaceEditors, so ShowEditors never
                    // restores them; OnWorkspaceLoaded shows them again through its own name
                    // matching.
                    edf.Visible = false;
                }
            }
        }

        private void ActivateDefaultEditor(string workspaceName)
        {
            IEditorFrame2 defaultEditor = null;

            if (this.lastActiveEditors.ContainsKey(workspaceName))
            {
                defaultEditor = this.lastActiveEditors[workspaceName];
            }

            // If there is no last active editor or it is closed by the user
            if (defaultEditor == null || !this.uiFramework.Editors.Contains(defaultEditor))
            {
                // The remembered editor is replaced when it is missing or no longer open. The
                // search tries editors of the configured DefaultEditor type first, then the first
                // open editor. If no editor is open, nothing is activated. The configuration
                // lookup only succeeds because this is called for configured workspaces.
                List<IEditorFrame2> foundEditors =
                    this.uiFramework.Editors.Where(
                        editor =>
                        string.Equals(
                            editor.DocumentType, 
                            this.configuration[workspaceName].DefaultEditor, 
                            StringComparison.InvariantCultureIgnoreCase)).ToList();
                if (foundEditors.Any())
                {
                    defaultEditor = foundEditors.First();
                }
                else if (this.uiFramework.Editors.Any())
                {
                    defaultEditor = this.uiFramework.Editors.First();
                }
            }

            if (defaultEditor != null)
            {
                defaultEditor.Activate();
            }
        }

        private void ClearStartEditorButtons()
        {
            // Null all start editor buttons
            for (int i = 1; i <= EditorsCount; i++)
            {
                // Clearing a button's configuration makes GetCommandState return Invisible and
                // resets its text and icon. Names not registered in the command manager are
                // skipped.
                string commandName = DisplayEditorMediatorCommand.ComputeCommandName(i);
                if (this.commandManager.Contains(commandName))
                {
                    var button =
                        this.commandManager.GetCommandInfo(commandName).Command as DisplayEditorMediatorCommand;
                    if (button != null)
                    {
                        button.EditorConfiguration = null;
                    }
                }
            }
        }

        /// <summary>
        ///     Hides the editors.
        /// </summary>
        /// <param name="workspace">
        ///     The workspace.
        /// </param>
        private void HideEditors(string workspace)
        {
            // Hide editors, only if they are not hidden by another WorkspaceMediator.
            // That can happen, when the control frame is opened and the robot mode manual
            // switches from edit to control mode in the main frame.
            foreach (IEditorFrame2 editor in this.uiFramework.Editors)
            {
                // Editors that are already hidden keep whatever record another workspace or
                // mediator made for them, so that owner still restores them.
                if (!editor.Visible)
                {
                    continue;
                }

                // The editor is recorded before it is hidden, so a later load of this workspace
                // can show it again.
                WorkspaceEditors[editor] = workspace;
                editor.Visible = false;
                this.TraceLogger.Info(
                    string.Format("Editor {0} ({1}) Visible = {2} ", editor.Caption, editor.DocumentType, false));
            }
        }

        private void InitializeCommands()
        {
            this.displayEditorMediatorCommands = new List<Command>(EditorsCount);
            for (int i = 1; i <= EditorsCount; i++)
            {
                // Indices 1..EditorsCount produce the same names that ClearStartEditorButtons and
                // OpenEditorWithCommand look up.
                this.displayEditorMediatorCommands.Add(new DisplayEditorMediatorCommand(i, this.uiFramework));
            }
        }

        /// <summary>
        ///     Reads the workspace configuration from the configuration service.
        /// </summary>
        private void InitializeConfiguration()
        {
            this.configuration = new Dictionary<string, WorkspaceMediatorConfiguration>(3);

            WorkspaceMediatorConfiguration[] configSet = null;
            configSet = this.configurationService.ReadConfiguration(ConfigurationSectionName)
                              as WorkspaceMediatorConfiguration[];
            if (configSet == null)
            {
                return;
            }

            foreach (WorkspaceMediatorConfiguration conf in configSet)
            {
                // Each configuration also seeds the remembered solution view for its workspace.
                this.configuration[conf.WorkspaceName] = conf;
                this.lastActiveSolutionView[conf.WorkspaceName] = conf.DefaultSolutionView;

                // create the editor's commands
                foreach (WorkspaceEditorConfiguration editorConfig in conf.Editors)
                {
                    // An editor with no command name, or with a name the command manager lacks,
                    // keeps OpenEditorCommand null. OpenEditorWithCommand then returns null for it
                    // and no button number is used.
                    if (string.IsNullOrEmpty(editorConfig.OpenCommandName))
                    {
                        continue;
                    }

                    if (this.commandManager.Contains(editorConfig.OpenCommandName))
                    {
                        editorConfig.OpenEditorCommand =
                            this.commandManager.GetCommandInfo(editorConfig.OpenCommandName);
                    }
                }
            }
        }

        private void OnWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            if (e.Workspace == null)
            {
                return;
            }

            // Save the last active editor for this workspace
            this.lastActiveEditors[e.Workspace.SystemName] = this.uiFramework.CurrentEditor;
            // The current editor and solution view are saved before any hiding, so they reflect
            // what the user last worked in.
            Trace.WriteLine(
                "Last active editor was: "
                + (this.lastActiveEditors[e.Workspace.SystemName] != null
                       ? this.lastActiveEditors[e.Workspace.SystemName].Caption
                       : "none"));

            // save the selected solution view
            this.lastActiveSolutionView[e.Workspace.SystemName] =
                this.SelectedSolutionViewContext.Value as string;

            // Unconfigured workspaces hide all visible editors on close.
            if (!this.configuration.ContainsKey(e.Workspace.SystemName))
            {
                // An unconfigured workspace hides every visible editor and records each one for
                // ShowEditors.
                this.ShowHideEditors(false, e.Workspace.SystemName);
                return;
            }

            // Internal: hide all editors associated with this workspace
            HideEditorsAssociatedWithWorkspace(
                this.uiFramework.Editors.ToList(), 
                this.configuration[e.Workspace.SystemName].Editors.Select(editor => editor.Name).ToList());
        }

        private void OnWorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            using (this.TraceLogger.CreateBracket(string.Format("Workspace '{0}' was loaded.", e.Workspace.SystemName)))
            {
                // restore editor buttons
                this.ClearStartEditorButtons();
                // The number advances only after a command is bound, so unbound editors leave no
                // gaps. For editors A (no command), B and C, B gets button 1 and C gets button 2.
                int buttonNr = 1;
                if (this.configuration.ContainsKey(e.Workspace.SystemName))
                {
                    foreach (WorkspaceEditorConfiguration editorConf in
                        this.configuration[e.Workspace.SystemName].Editors)
                    {
                        try
                        {
                            DisplayEditorMediatorCommand command = this.OpenEditorWithCommand(
                                editorConf, 
                                buttonNr);

                            // show the editor where editor is open but hidden
                            foreach (IEditorFrame2 editor in this.uiFramework.Editors)
                            {
                                // Every open editor of this type is made visible. Each match is
                                // assigned to the command in turn, so the last match stays as its
                                // EditorFrame.
                                if (string.Equals(
                                    editor.DocumentType, 
                                    editorConf.Name, 
                                    StringComparison.InvariantCultureIgnoreCase))
                                {
                                    Trace.WriteLine(
                                        string.Format(
                                            "Editor {0} ({1}) Visible = true ", 
                                            editor.Caption, 
                                            editor.DocumentType));
                                    editor.Visible = true;
                                    if (command != null)
                                    {
                                        command.EditorFrame = editor;
                                    }
                                }
                            }

                            // Auto-opening happens only when no matching frame was found. Execute
                            // runs the configured open command and then looks up the new frame.
                            if (command != null && command.EditorFrame == null && editorConf.AutoOpen)
                            {
                                // open the editor where editor does not exist
                                command.Execute(null, true);
                            }

                            if (command != null)
                            {
                                ++buttonNr;
                            }
                        }
                        catch (Exception exception)
                        {
                            // A failure for one editor is logged and the loop goes on with the
                            // next. The button number is not advanced if the exception came before
                            // the increment.
                            this.TraceLogger.Error(exception.ToString());
                        }
                    }

                    // Activation happens after all editors have been shown or opened, so the
                    // chosen default editor ends up active.
                    this.ActivateDefaultEditor(e.Workspace.SystemName);
                }
                else
                {
                    // An unconfigured workspace shows again only the editors it hid itself when it
                    // last closed.
                    this.ShowHideEditors(true, e.Workspace.SystemName);
                }

                if (this.lastActiveSolutionView.ContainsKey(e.Workspace.SystemName)
                    && !string.IsNullOrEmpty(this.lastActiveSolutionView[e.Workspace.SystemName]))
                {
                    // An empty or missing saved view leaves the current selection unchanged.
                    this.SelectedSolutionViewContext.Value = this.lastActiveSolutionView[e.Workspace.SystemName];
                }
            }
        }

        private DisplayEditorMediatorCommand OpenEditorWithCommand(
            WorkspaceEditorConfiguration editorConfiguration, 
            int buttonNr)
        {
            if (editorConfiguration.OpenEditorCommand == null)
            {
                return null;
            }

            // The button is looked up by its number. If the registered command is not a
            // DisplayEditorMediatorCommand, null is returned and no button number is used.
            var command = 
                this.commandManager.GetCommandInfo(DisplayEditorMediatorCommand.ComputeCommandName(buttonNr)).Command
                as DisplayEditorMediatorCommand;

            if (command != null)
            {
                command.EditorConfiguration = editorConfiguration;
                // Assigning a frame detaches the Closed handler from the previous frame. The
                // loaded handler then assigns any matching open editor.
                command.EditorFrame = null;
            }

            return command;
        }

        private void ShowEditors(string workspace)
        {
            // ToList takes a snapshot, so the static dictionary can be changed while looping over
            // the matching editors.
            var editorsAssociatedWithWorkspace =
                WorkspaceEditors.Where(w => w.Value.Equals(workspace, StringComparison.InvariantCultureIgnoreCase))
                    .Select(w => w.Key)
                    .ToList();

            for (int i = editorsAssociatedWithWorkspace.Count - 1; i >= 0; i--)
            {
                IEditorFrame2 editor = editorsAssociatedWithWorkspace[i];
                // The record is removed before showing the editor, so a later ShowEditors call for
                // this workspace skips it.
                WorkspaceEditors.Remove(editor);
                editor.Visible = true;
                this.TraceLogger.Info(
                    string.Format("Editor {0} ({1}) Visible = {2} ", editor.Caption, editor.DocumentType, true));
            }
        }

        private void ShowHideEditors(bool show, string workspace)
        {
            // A true value restores the editors recorded for the workspace; a false value hides
            // all visible editors and records them.
            if (show)
            {
                this.ShowEditors(workspace);
            }
            else
            {
                this.HideEditors(workspace);
            }
        }
    }
}
