/*
 * Coordinates which device controller is active and keeps the external tools ("VC", "MP" and
 * "Fdt") loaded with that controller's tool repositories. Nothing works until OnStartupCompleting
 * runs: it resolves the UI framework and object store, stores the shared context behind the static
 * ActiveDeviceController property, subscribes to controller-change and solution events, and builds
 * the table of configured tools. The activate/reset command writes a controller into that context.
 * OnActiveDeviceControllerChanged releases the previous controller, which may prompt, save and
 * close every tool. It then subscribes to the new controller and opens its VC project through
 * OpenToolProject. Saving the Fdt tool also copies the FDT project tree, with icons, into the
 * controller's properties.
 */
namespace BelneVel.TreeViews.ToolMediator
{
    using Syritia.Archive;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.Tool;
    using Syritia.UIFramework;
    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.CoreUtil.Configuration;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Dtms.Common;
    using IconConversion = BelneVel.Dtms.Common.IconConversion;
    using BelneVel.PartialProjectHandler;
    using BelneVel.TransformationService;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using JetBrains.Annotations;
    using BelneVel.Atoms.Device;
    using System.Drawing;
    using Syritia.Fdt.Container;
    using Resources = BelneVel.TreeViews.Resources;

    /// <summary>
    /// Integrates FDTTool and "VisualConfiguration" with respect to one common "ActiveDeviceContext".
    /// </summary>
    [UsedImplicitly]
    public class ToolMediatorComponent : SyritiaComponent, IToolCaller
    {
        /// <summary>
        /// Command name that is used to activate a controller.
        /// </summary>
        internal const string ActivateControllerCommandName = "BelneVel.ToolMediatorComponent.ActivateController";

        /// <summary>
        /// Command name that is used to set a controller firmware value.
        /// </summary>
        internal const string SetControllerFirmwareVersionCommandName = "BelneVel.SetControllerOptions";

        /// <summary>
        /// Name of the context that holds the active device controller.
        /// </summary>
        public const string ActiveDeviceControllerContextName = "BelneVel.ActiveDeviceController";

        /// <summary>
        /// Name of the context that signals a running "save solution as".
        /// </summary>
        public const string SaveSolutionAsContextName = "BelneVel.SaveSolutionAs";

        /// <summary>
        /// Key of the FDT tool in configuredTools and name of the properties node that
        /// SaveToolDataInModel writes. It is also the message of the ToolProjectNotLoadedException
        /// thrown in OpenToolProject.
        /// </summary>
        internal const string FdtToolSystemName = "Fdt";
        private const string DeviceControllerContextName = "BelneVel.DeviceControllerContext";
        /// <summary>
        /// The only caller source accepted by OpenTool, and the tool whose project LoadToolProject
        /// opens for each newly active controller.
        /// </summary>
        private const string VisualConfigToolSystemName = "VC";

        /// <summary>
        /// Static, so every instance shares one context. It is assigned in OnStartupCompleting;
        /// until then ActiveDeviceController reads null and its setter does nothing.
        /// </summary>
        private static IContext activeDeviceControllerContext;
        /// <summary>
        /// Maps a configured tool system name to the ITool resolved for it. Only
        /// InitializeToolsConfiguration fills it, and only with tools that were found, so a name is
        /// either absent or mapped to a non-null tool. 5 is only the initial capacity.
        /// </summary>
        private readonly IDictionary<string, ITool> configuredTools = new Dictionary<string, ITool>(5);
        private readonly MessageLogger logger = new MessageLogger("General", "BelneVel.TreeViews.Resources");
        private Command[] commands;
        /// <summary>
        /// Holds the user's answer to the reset prompt while ActivateController resets the active
        /// controller. Any value other than None makes AskUserAndSaveSolution skip its own prompt
        /// and its saving. It is put back to None when the reset ends.
        /// </summary>
        private DialogResult userWants = DialogResult.None;
        /// <summary>
        /// Created by InitializeCommands. ActivateControllerCommandState rewrites its display name
        /// and tooltip to switch between activate and reset wording.
        /// </summary>
        private SetActiveDeviceControllerCommand setActiveDeviceControllerCommand;
        /// <summary>
        /// Local copy of the controller read from the context in OnActiveDeviceControllerChanged.
        /// It is used to unhook ObjectChanged and to locate repositories when saving. Because it is
        /// only updated there and in SaveToolProject, it can differ from ActiveDeviceController
        /// during a switch.
        /// </summary>
        private IDeviceController activeDeviceController;
        /// <summary>
        /// True from a transformation progress report of 0 until one of 100. While it is true,
        /// AskUserAndSaveSolution saves the tools without prompting.
        /// </summary>
        private bool autoSaveSolution;
        private ISyritiaFdtContainer fdtContainer;
        private IObjectStore objectStore;
        /// <summary>
        /// Read by InitializeToolsConfiguration. CloseAllToolProjects closes tools in the reverse
        /// of this order and does nothing while it is null.
        /// </summary>
        private ToolMediatorConfiguration[] toolsConfiguration;
        private IUIFramework2 uiFramework;

        /// <summary>
        /// The command array is built on first read and holds only the activate/reset command.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                if (this.commands == null)
                {
                    this.InitializeCommands();
                }

                return this.commands;
            }
        }

        // <summary>
        // Only a convenience method...
        // </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal static bool TrySetControllerFirmwareVersion(IDeviceController deviceController, ISyritiaCommandManager commandManager)
        {
            // Passes a null context to the three-argument overload.
            return TrySetControllerFirmwareVersion(deviceController, commandManager, null);
        }

        /// <summary>
        /// Runs the registered "set controller options" command for the controller. It returns
        /// false only when that command throws OperationCanceledException. A null command manager
        /// or an unregistered command also returns true without running anything, so true does not
        /// prove the command ran.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static bool TrySetControllerFirmwareVersion(IDeviceController deviceController, ISyritiaCommandManager commandManager, object context)
        {
            if (commandManager != null)
            {
                CommandInfo commandInfo = null;
                // Contains is checked first, so GetCommandInfo is only asked for a registered
                // name.
                if (commandManager.Contains(SetControllerFirmwareVersionCommandName))
                {
                    commandInfo = commandManager.GetCommandInfo(SetControllerFirmwareVersionCommandName);
                }

                if (commandInfo != null)
                {
                    try
                    {
                        // Exceptions other than OperationCanceledException pass through to the
                        // caller.
                        commandInfo.Command.Execute(context, deviceController, true);
                        return true;
                    }
                    catch (OperationCanceledException)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Toggles activation. If the chosen controller is already active, the solution may be
        /// saved and the context is cleared. Otherwise the controller gets a firmware version if it
        /// lacks one, the previous controller is released, and the new one is written to the
        /// context and selected in the UI.
        /// </summary>
        private void ActivateController(object context, params object[] parameters)
        {
            // Reuses the command-state rules, so a direct call obeys the same conditions as the
            // UI. A missing, out-of-date, untyped or "KRC2" controller does nothing here.
            if ((this.ActivateControllerCommandState(context, parameters) & CommandStates.Active) != CommandStates.Active)
            {
                return;
            }

            if (!this.objectStore.Solution.IsOpen)
            {
                return;
            }

            // check wether project is readonly
            var tempFileInfo = new FileInfo(this.objectStore.Solution.ConnectionString);
            // The solution's connection string is treated as a file path. A read-only file blocks
            // both activation and reset and logs an error.
            if (tempFileInfo.IsReadOnly)
            {
                this.logger.AddError("ProjectIsReadOnly");
                return;
            }

            IDeviceController controller;
            // An IDeviceController passed as the first parameter wins over the current UI
            // selection. ActivateControllerCommandState resolves the controller the same way.
            if (parameters != null && parameters.Length > 0 && parameters[0] is IDeviceController)
            {
                controller = parameters[0] as IDeviceController;
            }
            else
            {
                controller = this.uiFramework.GetSingleSelectedObject() as IDeviceController;
            }

            if (controller == null)
            {
                return;
            }

            // Reset path. With a clean solution the answer is Yes and nothing is shown. Otherwise
            // a Yes/No/Cancel box appears: Cancel aborts, Yes saves a dirty solution, and No
            // continues without saving. The FDT UI controls close for both Yes and No.
            if (ActiveDeviceController != null && controller.Equals(ActiveDeviceController))
            {
                this.userWants = this.GetPermissionToResetActiveController();
                if (this.userWants == DialogResult.Cancel)
                {
                    this.userWants = DialogResult.None;
                    return;
                }

                this.FdtContainer.CloseAllUiControls();

                if (this.userWants == DialogResult.Yes && this.objectStore.Solution.IsDirty)
                {
                    this.objectStore.Solution.Save();
                }

                // The assignment goes through the static setter into the shared context. userWants
                // still holds the answer here, so if AskUserAndSaveSolution runs during this
                // assignment, it neither prompts nor saves again.
                ActiveDeviceController = null;
                this.userWants = DialogResult.None;
                return;
            }

            // A controller without a firmware version must get one through the options command
            // first. Cancelling that command logs InvalidFirmwareVersion and stops the activation.
            if (string.IsNullOrEmpty(controller.FirmwareVersion))
            {
                var commandManager = this.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
                if (!TrySetControllerFirmwareVersion(controller, commandManager, context))
                {
                    this.logger.AddError("InvalidFirmwareVersion", controller.DisplayName);
                    return;
                }
            }

            // Through AskUserAndSaveSolution this may prompt to save the previous controller's
            // tools and close all tool projects before the context changes.
            this.FreeOldActiveDeviceController();
            ActiveDeviceController = controller;

            // Selects the newly active controller in the UI.
            this.uiFramework.SelectedObject = new SelectionObject(controller);
        }

        /// <summary>
        /// Returns Active|Visible for the current active controller (reset mode). It returns None
        /// for no controller, an out-of-date controller, or an empty or "KRC2" controller type, and
        /// Active otherwise. As a side effect it rewrites the command's display name and tooltip to
        /// match the mode.
        /// </summary>
        private CommandStates ActivateControllerCommandState(object context, params object[] parameters)
        {
            // Parameter 0 is device controller.
            IDeviceController deviceController;
            if (parameters != null && parameters.Length > 0 && parameters[0] is IDeviceController)
            {
                deviceController = parameters[0] as IDeviceController;
            }
            else
            {
                deviceController = this.uiFramework.GetSingleSelectedObject() as IDeviceController;
            }

            if (deviceController == null)
            {
                return CommandStates.None;
            }

            // If this controller already is the active controller exactly this controller cannot be reseted.
            if (deviceController.Equals(ActiveDeviceController))
            {
                // The command is null until InitializeCommands has run, that is, until Commands is
                // first read.
                if (this.setActiveDeviceControllerCommand != null)
                {
                    this.setActiveDeviceControllerCommand.DisplayName = "BelneVel.ToolMediatorComponent.ResetActiveController";
                    this.setActiveDeviceControllerCommand.ToolTipText = "BelneVel.ToolMediatorComponent.ResetActiveController.ToolTip";
                }

                return CommandStates.Active | CommandStates.Visible;
            }

            // The active-controller check comes first, so an active controller that has become out
            // of date can still be reset. Out-of-date controllers keep the previous labels.
            if (deviceController.IsOutOfDate)
            {
                return CommandStates.None;
            }

            if (this.setActiveDeviceControllerCommand != null)
            {
                this.setActiveDeviceControllerCommand.DisplayName = ActivateControllerCommandName;
                this.setActiveDeviceControllerCommand.ToolTipText = "BelneVel.ToolMediatorComponent.ActivateController.ToolTip";
            }

            // The labels switch to activate wording before this check, so an unsupported
            // controller shows activate text while disabled.
            if (string.IsNullOrEmpty(deviceController.ControllerType) || deviceController.ControllerType == "KRC2")
            {
                return CommandStates.None;
            }

            return CommandStates.Active;
        }

        /// <summary>
        /// Returns Yes without a dialog when the solution is clean. Otherwise it returns the user's
        /// Yes, No or Cancel.
        /// </summary>
        private DialogResult GetPermissionToResetActiveController()
        {
            if (!this.objectStore.Solution.IsDirty)
            {
                return DialogResult.Yes;
            }

            return MessageBox.Show(TheApplication.MainUIParent, Resources.AskUserToSaveSolution, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        private void InitializeCommands()
        {
            // Execution and state use the same delegates bound to this instance, so both resolve
            // the controller from parameters or selection the same way.
            this.setActiveDeviceControllerCommand = new SetActiveDeviceControllerCommand(this.ActivateController, this.ActivateControllerCommandState);

            // The list holds a single command; 15 is only the initial capacity.
            var commandList = new List<Command>(15) { this.setActiveDeviceControllerCommand };

            this.commands = commandList.ToArray();
        }

        /// <summary>
        /// Reads and writes the shared context value directly; nothing is cached. A non-controller
        /// value reads as null.
        /// </summary>
        internal static IDeviceController ActiveDeviceController
        {
            get
            {
                if (activeDeviceControllerContext == null)
                {
                    return null;
                }

                return activeDeviceControllerContext.Value as IDeviceController;
            }

            private set
            {
                // The cursor is saved outside the try and restored after it, so it comes back even
                // when writing the context throws. Such exceptions are only logged, and the caller
                // is not told.
                var oldCursor = Cursor.Current;
                try
                {
                    // The monitored activity is labelled with the controller's display name, or
                    // "null" for a reset.
                    using (new MonitoredActivity("SetActiveController to " + (value == null ? "null" : value.DisplayName)))
                    {
                        // Before OnStartupCompleting assigns the context, an assignment is
                        // silently ignored.
                        if (activeDeviceControllerContext != null)
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            activeDeviceControllerContext.Value = value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }

                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Resolved from the services on first use and cached. While the service is unavailable the
        /// field stays null and each access queries again.
        /// </summary>
        internal ISyritiaFdtContainer FdtContainer => this.fdtContainer ?? (this.fdtContainer = this.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer);

        /// <summary>
        /// Only hooks startup completion; all service lookups and event wiring happen in
        /// OnStartupCompleting.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            base.ComponentFramework.StartupCompleting += this.OnStartupCompleting;
        }

        /// <summary>
        /// IToolCaller entry point. Only the VC tool may ask, only "MP" or "Fdt" may be opened, and
        /// only while a controller is active. Each violation throws instead of logging.
        /// </summary>
        public void OpenTool(string toolSystemNameSource, string toolSystemName)
        {
            using (new MonitoredActivity("OpenTool " + toolSystemName))
            {
                if (toolSystemNameSource != VisualConfigToolSystemName)
                {
                    throw new ArgumentException("Only tools by VisualConfig are allowed to be started!", toolSystemNameSource);
                }

                if (toolSystemName != "MP" && toolSystemName != FdtToolSystemName)
                {
                    throw new ArgumentException("The tool to start is not allowed to be used!", toolSystemName);
                }

                if (ActiveDeviceController == null)
                {
                    throw new InvalidOperationException("VisualConfig was not started by a valid project yet!");
                }

                this.OpenToolProject(ActiveDeviceController, toolSystemName);
            }
        }

        /// <summary>
        /// For the active controller only, closes the named tool and deletes its loaded repository
        /// folder. If the controller still has a property named after the tool, the folder that
        /// property names is deleted too, and the property is removed.
        /// </summary>
        internal void CloseTool(IDeviceController deviceController, string toolName)
        {
            // Close the visible tool.
            if (deviceController == null || !deviceController.Equals(ActiveDeviceController))
            {
                return;
            }

            if (!deviceController.ContainsProperty(toolName))
            {
                return;
            }

            var tool = this.GetTool(toolName);
            if (tool == null)
            {
                return;
            }

            // The folder is taken before the tool closes its project and is removed only after
            // closing.
            IArchiveFolder currentProject = tool.CurrentProject as IArchiveFolder;
            this.CloseToolProject(tool);
            if (currentProject != null)
            {
                currentProject.Remove();
            }

            // Remove the tool project directory when the property reference still exists.
            if (deviceController.ContainsProperty(toolName))
            {
                // The property value is used as a folder name inside the object store's archive.
                currentProject = ((IArchiveFolder)this.objectStore).GetFolder(deviceController.GetPropertyValue<string>(toolName));
                if (currentProject.Exists)
                {
                    currentProject.Remove();
                }

                deviceController.DeleteProperty(toolName);
            }
        }

        /// <summary>
        /// Acts only for the active controller that has a property named after the tool, and then
        /// loads that tool's project.
        /// </summary>
        internal void NewToolAdded(IDeviceController controller, string toolName)
        {
            // Open/activate the tool and display the existing tool project.
            if (controller == null || !controller.Equals(ActiveDeviceController))
            {
                return;
            }

            if (controller.ContainsProperty(toolName))
            {
                this.OpenToolProject(controller, toolName);
            }
        }

        /// <summary>
        /// Runs on every catalog update. It first disposes the shared GDI icon cache, then reads
        /// each DTM type's DeviceIcon path from its XML info. It takes the icon from the cache, or
        /// loads "&lt;path&gt;.ico" from disk and caches it.
        /// </summary>
        private static void FdtContainerOnCatalogUpdated(object sender, CatalogUpdatedEventArgs catalogUpdatedEventArgs)
        {
            // free all cached gdi objects:
            IconConversion.GdiObjectCache.Dispose();

            // We have to decorate all DTM's that are from type "DeviceType" with the appropriate icon.
            foreach (var dtm in catalogUpdatedEventArgs.DtmTypes)
            {
                Icon icon = null;
                // XDocument.Parse throws on malformed XML. Nothing here catches it, so the
                // remaining DTMs in this update are not decorated.
                XDocument xmlDtmInfo = XDocument.Parse(dtm.XmlDtmInfo);
                if (xmlDtmInfo.Root != null)
                {
                    // The element name uses the FDT data types schema namespace.
                    XElement iconDescr = xmlDtmInfo.Root.Element("{x-schema:FDTDataTypesSchema.xml}DeviceIcon");
                    if (iconDescr != null)
                    {
                        XAttribute path = iconDescr.Attribute("path");
                        if (path != null)
                        {
                            string strPath = path.Value;
                            // The cache key is only the file name, so paths "a/dev" and "b/dev"
                            // share one cached icon under "dev".
                            string iconName = System.IO.Path.GetFileName(strPath);

                            // ISS Icon are stored in a cache
                            icon = IconConversion.GdiObjectCache.GetCachedIcon(iconName);

                            if (!string.IsNullOrEmpty(iconName) && icon == null)
                            {
                                // ".ico" is appended to the path from the XML: a path "icons/dev"
                                // loads "icons/dev.ico" and caches it under "dev". A missing file
                                // leaves the DTM without a new icon.
                                string fileName = strPath + ".ico";
                                if (new System.IO.FileInfo(fileName).Exists)
                                {
                                    icon = new Icon(fileName);

                                    // add icon to Cache
                                    IconConversion.GdiObjectCache.AddIconCacheEntry(iconName, icon);
                                }
                            }
                        }
                    }
                }

                // DTMs without a resolved icon keep whatever icon they already had.
                if (icon != null)
                {
                    ((IProjectNode)dtm).Icon = icon;
                }
            }
        }

        /// <summary>
        /// Formats the message with the current UI culture and shows a Yes/No box with Yes as the
        /// default.
        /// </summary>
        private static DialogResult ShowMessageBoxSaveProject(string message, params object[] args)
        {
            return MessageBox.Show(
                TheApplication.MainUIParent,
                string.Format(CultureInfo.CurrentUICulture, message, args),
                Application.ProductName,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Mirrors the project tree into properties recursively. Each child becomes a node named by
        /// its SystemTag, with a SystemTag property, its name as default name and, if present, a
        /// base64 icon. The nesting depth matches the project tree.
        /// </summary>
        private void AddPropertiesNode(IPropertiesNode propertiesNode, IProjectNode projectNode)
        {
            foreach (var child in projectNode.Children)
            {
                var childNode = propertiesNode.CreateNode(child.SystemTag);

                PropertiesNodeExtensions.CreateProperty(childNode, "SystemTag", child.SystemTag);
                childNode.SetDefaultName(child.Name);
                this.SetIconProperty(childNode, child);
                this.AddPropertiesNode(childNode, child);
            }
        }

        /// <summary>
        /// Saves only when the solution is dirty and at least one tool reports a modified project.
        /// Without auto-save it asks Yes/No and saves the whole solution on Yes. With auto-save it
        /// saves only the tools. It then closes all tool projects and returns true unless the
        /// result is Cancel.
        /// </summary>
        private bool AskUserAndSaveSolution()
        {
            DialogResult result = DialogResult.Yes;

            if (this.objectStore.Solution.IsDirty)
            {
                bool isProjectModified = false;
                // Stops at the first modified tool. A tool whose IsProjectModified throws counts
                // as modified.
                foreach (var namedTool in this.configuredTools)
                {
                    try
                    {
                        isProjectModified = namedTool.Value.IsProjectModified;
                    }
                    catch (Exception e)
                    {
                        DebugLogger.WriteError(e);
                        isProjectModified = true;
                    }

                    if (isProjectModified)
                    {
                        break;
                    }
                }

                // A value in userWants means ActivateController already asked, so nothing is asked
                // or saved here.
                if (isProjectModified && this.userWants == DialogResult.None)
                {
                    bool autoSave = this.autoSaveSolution || AppSettings.Flag("AutoSaveControllerActivation");

                    if (!autoSave)
                    {
                        result = MessageBox.Show(TheApplication.MainUIParent, Resources.AskUserToSaveSolution, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }

                    // After No, nothing is saved, yet the tool projects are still closed below.
                    if (DialogResult.Yes == result && !autoSave)
                    {
                        this.objectStore.Solution.Save();
                    }
                    else if (autoSave)
                    {
                        // Auto-save saves each tool through SaveAllTools but does not save the
                        // solution itself.
                        this.SaveAllTools();
                    }
                }
            }

            if (DialogResult.Cancel == result)
            {
                return false;
            }

            this.CloseAllToolProjects();

            return true;
        }

        /// <summary>
        /// Delegates to the FDT container, which reports whether the DTM could be initialized.
        /// </summary>
        private bool CheckDtm(IDtmProxy dtm)
        {
            return this.FdtContainer.EnsureIsInitialized(dtm);
        }

        /// <summary>
        /// Walks the tree depth-first, checking children before their parent. It keeps going after
        /// a failure, so every unavailable DTM gets its own logged error. A null collection counts
        /// as valid.
        /// </summary>
        private bool CheckFdtProject(IEnumerable<IProjectNode> nodes)
        {
            if (nodes == null)
            {
                return true;
            }

            bool result = true;
            foreach (var node in nodes)
            {
                result &= this.CheckFdtProject(node.Children);

                // Only nodes of type Device are cast to IDtmProxy and checked.
                if ((node.GetNodeType() == NodeType.Device) && !this.CheckDtm((IDtmProxy)node))
                {
                    this.logger.AddError("ErrorDtmNotAvailable", node.Name);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Used when a tool project cannot be loaded. It closes every tool and clears the context,
        /// so no controller stays active with partly loaded tools.
        /// </summary>
        private void CleanUpActiveStateWhenCannotBeSet()
        {
            this.CloseAllToolProjects();
            ActiveDeviceController = null;
        }

        /// <summary>
        /// Closes in reverse configuration order. Configured names without a resolved tool are
        /// skipped.
        /// </summary>
        private void CloseAllToolProjects()
        {
            if (this.toolsConfiguration == null)
            {
                return;
            }

            for (int i = this.toolsConfiguration.Length - 1; i >= 0; i--)
            {
                var tool = this.GetTool(this.toolsConfiguration[i].SystemName);
                if (tool != null)
                {
                    this.CloseToolProject(tool);
                }
            }
        }

        /// <summary>
        /// Saves every resolved tool without prompting. It is skipped when no controller is known
        /// or while the "save solution as" context is true. A failing tool is logged, and the
        /// remaining tools are still saved.
        /// </summary>
        private void SaveAllTools()
        {
            if (this.activeDeviceController == null)
            {
                return;
            }

            // Don't call tool save because when tool is saving solution, it might be called later several times.
            object toolPersisting = this.uiFramework.GetContext(SaveSolutionAsContextName).Value;
            // Only a boolean true skips saving; a missing, non-boolean or false value lets it
            // continue.
            if (toolPersisting is bool)
            {
                if ((bool)toolPersisting)
                {
                    return;
                }
            }

            foreach (var tool in this.configuredTools.Values)
            {
                if (tool != null)
                {
                    try
                    {
                        this.SaveToolProject(tool, false);
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.WriteError(ex);
                        this.logger.AddError("ExternalToolSaveException", tool.SystemName);
                    }
                }
            }
        }

        /// <summary>
        /// For the Fdt tool the container's UI controls are closed and its project is prepared and
        /// closed before the tool closes its own project. Any exception is logged under the tool's
        /// name and not rethrown.
        /// </summary>
        private void CloseToolProject(ITool tool)
        {
            try
            {
                if (tool.SystemName == FdtToolSystemName)
                {
                    if (this.FdtContainer != null && this.FdtContainer.Project != null)
                    {
                        this.FdtContainer.CloseAllUiControls();
                        this.FdtContainer.PrepareToCloseProject();
                        this.FdtContainer.CloseProject();
                    }
                }

                if (tool.CurrentProject != null)
                {
                    tool.CloseProject();
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                this.logger.AddError("ExternalToolCloseException", tool.SystemName);
            }
        }

        /// <summary>
        /// Returns true without prompting when there is no previous controller or it has no Parent.
        /// Otherwise it returns the result of AskUserAndSaveSolution.
        /// </summary>
        private bool FreeOldActiveDeviceController()
        {
            if (this.activeDeviceController == null)
            {
                return true;
            }

            if (this.activeDeviceController.Parent == null)
            {
                return true;
            }

            return this.AskUserAndSaveSolution();
        }

        /// <summary>
        /// Returns null for names that are not in the table.
        /// </summary>
        private ITool GetTool(string toolSystemName)
        {
            if (!this.configuredTools.ContainsKey(toolSystemName))
            {
                return null;
            }

            return this.configuredTools[toolSystemName];
        }

        /// <summary>
        /// Each configuration entry's component is looked up by name. Tools that are found get the
        /// ProjectChanged handler and are stored under their SystemName. A repeated SystemName
        /// overwrites the earlier table entry, but the earlier tool stays subscribed.
        /// </summary>
        private void InitializeToolsConfiguration()
        {
            this.toolsConfiguration = base.ConfigurationService.ReadConfiguration("BelneVel.ToolMediator.Configuration") as ToolMediatorConfiguration[];
            if (this.toolsConfiguration == null)
            {
                return;
            }

            // Try to get the tool components and register the event.
            foreach (var toolConfiguration in this.toolsConfiguration)
            {
                var tool = AtomsServicesComponent.GetServiceFromComponent<ITool>(base.ComponentFramework, toolConfiguration.ComponentName);
                if (tool != null)
                {
                    tool.ProjectChanged += this.OnToolModifiedChanged;
                    this.configuredTools[toolConfiguration.SystemName] = tool;
                }
            }
        }

        /// <summary>
        /// Opens only the VC tool for the new controller. Failures are logged as
        /// ExternalToolOpenProjectException and not rethrown.
        /// </summary>
        private void LoadToolProject(IDeviceController deviceController)
        {
            try
            {
                using (new MonitoredActivity("OpenToolProject VC"))
                {
                    this.OpenToolProject(deviceController, VisualConfigToolSystemName);
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                this.logger.AddError("ExternalToolOpenProjectException", VisualConfigToolSystemName);
            }
        }

        /// <summary>
        /// Both the before-change and the change handler call FreeOldActiveDeviceController, so the
        /// save prompt and the closing of tools may happen in either.
        /// </summary>
        private void OnBeforeActiveDeviceControllerChanged(object sender, EventArgs eventArgs)
        {
            this.FreeOldActiveDeviceController();
        }

        /// <summary>
        /// Inside a MessageLoopPoster scope, stops if releasing the previous controller is refused.
        /// It then moves the ObjectChanged subscription from the old controller to the new one and
        /// loads the new one's VC project.
        /// </summary>
        private void OnActiveDeviceControllerChanged(object sender, EventArgs eventArgs)
        {
            using (new MessageLoopPoster())
            {
                if (!this.FreeOldActiveDeviceController())
                {
                    return;
                }

                if (this.activeDeviceController != null)
                {
                    this.activeDeviceController.ObjectChanged -= this.OnActiveDeviceControllerObjectChanged;
                }

                // when set to null it is okay.
                this.activeDeviceController = activeDeviceControllerContext.Value as IDeviceController;

                // A null context value leaves no controller and no subscription.
                if (this.activeDeviceController == null)
                {
                    return;
                }

                try
                {
                    // From now on, deleting this controller runs the solution-closed cleanup
                    // through OnActiveDeviceControllerObjectChanged.
                    this.activeDeviceController.ObjectChanged += this.OnActiveDeviceControllerObjectChanged;

                    this.LoadToolProject(this.activeDeviceController);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        /// <summary>
        /// Only a delete alteration reacts. It closes all tools and clears the context as if the
        /// solution had closed.
        /// </summary>
        private void OnActiveDeviceControllerObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (e.AlterationType == AlterationType.Delete)
            {
                this.OnSolutionClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Closes all tool projects, then clears the shared context.
        /// </summary>
        private void OnSolutionClosed(object sender, EventArgs e)
        {
            this.CloseAllToolProjects();
            ActiveDeviceController = null;
        }

        /// <summary>
        /// Tool projects are saved along with the solution, subject to the skip rules in
        /// SaveAllTools.
        /// </summary>
        private void OnSolutionSaving(object sender, EventArgs e)
        {
            this.SaveAllTools();
        }

        /// <summary>
        /// Resolves the UI framework and object store. If either is missing it returns before
        /// subscribing to anything, and the component stays inactive. Otherwise it wires, in order:
        /// catalog updates, the shared context, controller-change events, the tool table, solution
        /// events and transformation progress.
        /// </summary>
        private void OnStartupCompleting(object sender, EventArgs e)
        {
            this.uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2;
            this.objectStore = this.GetService(typeof(IObjectStore)) as IObjectStore;

            if (this.uiFramework == null || this.objectStore == null)
            {
                return;
            }

            this.FdtContainer.CatalogUpdated += FdtContainerOnCatalogUpdated;

            // Assigns the static context field that ActiveDeviceController reads and writes.
            activeDeviceControllerContext = this.uiFramework.GetContext(ActiveDeviceControllerContextName);

            // when the active device controller context changes we have to change our tool...
            var activeDeviceControllerContext2 = DeviceControllerContext.GetContext(this.uiFramework);
            activeDeviceControllerContext2.BeforeActiveDeviceControllerChanged += this.OnBeforeActiveDeviceControllerChanged;
            activeDeviceControllerContext2.ActiveDeviceControllerChanged += this.OnActiveDeviceControllerChanged;

            this.InitializeToolsConfiguration();

            this.objectStore.Solution.SolutionClosed += this.OnSolutionClosed;
            this.objectStore.Solution.SolutionSaving += this.OnSolutionSaving;

            // Track progess of "att" - export/import: don't force saving!
            var transformationService = this.ComponentFramework.GetService<ITransformationService>();
            if (transformationService != null)
            {
                // A report of 0 turns auto-save on and 100 turns it off, and other values leave it
                // unchanged. A transformation that never reports 100 leaves auto-save on.
                transformationService.ProgressChanged += (s1, e1) =>
                {
                    if (e1.ProgressPercentage == 0)
                    {
                        this.autoSaveSolution = true;
                    }
                    else if (e1.ProgressPercentage == 100)
                    {
                        this.autoSaveSolution = false;
                    }
                };
            }
        }

        /// <summary>
        /// Marks the solution dirty when a tool reports a modified project while the solution is
        /// open and a controller is active. Exceptions are only logged.
        /// </summary>
        private void OnToolModifiedChanged(object sender, EventArgs e)
        {
            try
            {
                var tool = sender as ITool;
                if (tool == null)
                {
                    return;
                }

                // When the user changes something in any tool: mark the solution to be dirty
                // so when it gets closed the user is able to save his last changes if not done yet.
                if (this.objectStore.Solution.IsOpen && tool.IsProjectModified && ActiveDeviceController != null) // might be called during solution closing!
                {
                    this.objectStore.Solution.IsDirty = true;
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Validates the name, finds the tool, resolves this controller's repository and starts the
        /// tool. If another repository is loaded it is saved first; declining there stops. An empty
        /// repository gets a new project and any other is opened. Fdt also has its DTMs checked,
        /// and any failure clears the active state. MP is then shown and the main window activated.
        /// </summary>
        private void OpenToolProject(IDeviceController deviceController, string toolSystemName)
        {
            if (string.IsNullOrEmpty(toolSystemName))
            {
                throw new ArgumentException("Please provide a valid tool name.", nameof(toolSystemName));
            }

            // A name missing from the table logs an error and returns, whereas an empty name
            // throws.
            if (!this.configuredTools.ContainsKey(toolSystemName))
            {
                this.logger.AddError("ErrorNoComponentRegisteredForTool", this.toolsConfiguration);
                return;
            }

            var tool = this.configuredTools[toolSystemName];
            if (tool == null)
            {
                this.logger.AddError("ComponentRegisteredForToolNotFound", this.configuredTools[toolSystemName], toolSystemName);
                return;
            }

            // MP opens only for controllers with an "MP" property; the other tools get a
            // repository regardless.
            if (toolSystemName == "MP" && !deviceController.ContainsProperty("MP"))
            {
                return;
            }

            // The command resolves this controller's repository folder for the tool; its
            // Repository is the archive folder loaded below.
            var getRepositoryForToolCommand = new GetRepositoryForToolCommand(this.objectStore, deviceController, toolSystemName);
            getRepositoryForToolCommand.Execute();
            var repository = getRepositoryForToolCommand.Repository;

            // The tool is started before its CurrentProject is read.
            tool.Start();

            // Save the last tool repository. (Save before opening a new repository!)
            if (tool.CurrentProject != null && ((IArchiveFolder)tool.CurrentProject).FullName != repository.FullName)
            {
                // Repositories are compared by FullName. If the same repository is already loaded,
                // nothing is saved, but it is still loaded again below. A false result from the
                // save stops before loading.
                if (!this.SaveToolProject(tool, true))
                {
                    return;
                }
            }

            // Load the requested repository into the tool.
            try
            {
                // A repository with no files gets a new project, as for a controller whose tool
                // project was never created.
                if (repository.Files.Count == 0)
                {
                    tool.NewProject(repository);
                }
                else
                {
                    bool ok;

                    using (new MonitoredActivity(string.Format("{0}.OpenProject", toolSystemName)))
                    {
                        ok = tool.OpenProject(repository);
                    }

                    // A false result from OpenProject clears the active state without logging an
                    // error.
                    if (!ok)
                    {
                        this.CleanUpActiveStateWhenCannotBeSet();
                        return;
                    }
                }

                // The DTM check runs only after the project loads successfully. A failed check
                // throws into the catch below, which cleans up the active state.
                if (toolSystemName == FdtToolSystemName)
                {
                    if (this.FdtContainer != null && this.FdtContainer.Project != null && !this.CheckFdtProject(this.FdtContainer.Project.Children))
                    {
                        this.logger.AddError("ToolGenericExceptionText", FdtToolSystemName);
                        // Carries the tool system name as its message. The
                        // ToolProjectNotLoadedException catch below compares against exactly that
                        // message, so the two must stay in sync.
                        throw new ToolProjectNotLoadedException(FdtToolSystemName);
                    }
                }
            }
            catch (ToolNotAccessibleException ex)
            {
                // Each specific tool exception logs its own message text before clearing the
                // active state.
                DebugLogger.WriteError(ex);
                this.logger.AddError("ToolNotAccessibleExceptionText", tool.SystemName);
                this.CleanUpActiveStateWhenCannotBeSet();
                return;
            }
            catch (ToolNotStartedException ex)
            {
                DebugLogger.WriteError(ex);
                this.logger.AddError("ToolNotStartedExceptionText", tool.SystemName);
                this.CleanUpActiveStateWhenCannotBeSet();
                return;
            }
            catch (ToolProjectNotLoadedException ex)
            {
                // This is the exception thrown above in this same try block when a DTM check
                // fails. CheckFdtProject has already logged the details, so only foreign versions
                // of the exception are logged again here.
                if (ex.Message != FdtToolSystemName)
                {
                    DebugLogger.WriteError(ex);
                    this.logger.AddError("ToolGenericExceptionText", tool.SystemName);
                }

                this.CleanUpActiveStateWhenCannotBeSet();
                return;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                this.logger.AddError("ToolGenericExceptionText", tool.SystemName);
                this.CleanUpActiveStateWhenCannotBeSet();
                return;
            }

            // Runs only when loading succeeded; the MP tool is shown and the main form brought to
            // the front.
            if (toolSystemName == "MP")
            {
                // Activate MP tool
                tool.Visible = true;

                // Set application main window to active.
                var parent = this.uiFramework.UIParent as Form;
                if (parent != null)
                {
                    parent.Activate();
                }
            }
        }

        /// <summary>
        /// For the Fdt tool only (name compared ignoring case), replaces the controller's "Fdt"
        /// properties node inside an object store transaction with a fresh copy of the FDT
        /// container's project tree. Exceptions are logged, and in that case EndUpdate is not
        /// reached.
        /// </summary>
        private void SaveToolDataInModel(ITool tool, IDeviceController deviceController)
        {
            // Only the FDT tool data is stored in the model.
            if (!tool.SystemName.Equals(FdtToolSystemName, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            try
            {
                IPropertiesNode toolNode = null;
                using (var transaction = new OsTrans(this.objectStore, "SaveModelData"))
                {
                    if (deviceController.PropertiesRoot.ContainsNode(FdtToolSystemName))
                    {
                        toolNode = deviceController.PropertiesRoot.Nodes[FdtToolSystemName];
                    }

                    if (toolNode != null)
                    {
                        // Removing and recreating the node drops entries for project nodes that no
                        // longer exist.
                        toolNode.Remove();
                    }

                    toolNode = deviceController.PropertiesRoot.CreateNode(FdtToolSystemName);
                    this.AddPropertiesNode(toolNode, this.FdtContainer.Project);
                    transaction.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Acts only when the tool has a project that is modified, or when the active controller
        /// has no field bus nodes. It may prompt when askUser is set. On Yes it saves into the
        /// controller's repository and copies the model data. It returns false only for a Cancel
        /// answer.
        /// </summary>
        private bool SaveToolProject(ITool tool, bool askUser)
        {
            // Save observing the previous tool.
            if (tool.CurrentProject != null)
            {
                if (tool.IsProjectModified || this.activeDeviceController.FieldBusNodes.Count == 0)
                {
                    DialogResult saveResult = DialogResult.Yes;

                    if (askUser)
                    {
                        // If the resource text or the dialog throws, the same question is shown
                        // with built-in English text.
                        try
                        {
                            // Ask the user whether to keep his solution changes.
                            saveResult = ShowMessageBoxSaveProject(Resources.AskToSaveChangesInExternalTool, tool.SystemName);
                        }
                        catch
                        {
                            // Fallback mechanism
                            saveResult = ShowMessageBoxSaveProject("Changes were made in the tool \"{0}\"!\nDo you want to save them?", tool.SystemName);
                        }

                        if (saveResult == DialogResult.Cancel)
                        {
                            return false;
                        }
                    }

                    if (saveResult == DialogResult.Yes)
                    {
                        IArchiveFolder repository = null;
                        // Without an active controller in the context, the repository stays null
                        // and is passed to SaveProject as null.
                        if (ActiveDeviceController != null)
                        {
                            // Fills the local field from the context when the change handler has
                            // not set it yet.
                            if (this.activeDeviceController == null)
                            {
                                this.activeDeviceController = ActiveDeviceController;
                            }

                            var getRepositoryForToolCommand = new GetRepositoryForToolCommand(this.objectStore, this.activeDeviceController, tool.SystemName);
                            getRepositoryForToolCommand.Execute();
                            repository = getRepositoryForToolCommand.Repository;
                        }

                        tool.SaveProject(repository);

                        this.SaveToolDataInModel(tool, this.activeDeviceController);
                    }

                    // Cleared after both Yes and No, so changes the user declined are no longer
                    // reported as modified.
                    tool.IsProjectModified = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the icon into memory in .ico format and stores it base64-encoded as the node's
        /// "Icon" property. Nodes without an icon get no such property.
        /// </summary>
        private void SetIconProperty(IPropertiesNode propertiesNode, IProjectNode fdtProjectNode)
        {
            if (fdtProjectNode.Icon != null)
            {
                using (var stream = new MemoryStream())
                {
                    fdtProjectNode.Icon.Save(stream);
                    PropertiesNodeExtensions.CreateProperty(propertiesNode, "Icon", Convert.ToBase64String(stream.ToArray()));
                }
            }
        }
    }
}
