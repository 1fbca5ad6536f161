/*
 * Sends tool commands to the tool that matches the device controller currently selected in the UI.
 * When the framework raises StartupCompleting, it resolves each configured tool component and
 * stores it under its configured system name. The open, save and save-state methods unwrap the
 * selection, map the controller's display name to "MP", "Fdt" or "VC" by substring, and look that
 * name up in the map. Opening executes a repository command to get the controller's archive
 * folder, then starts a new project or opens the existing one. The device controller last opened
 * with "VC" is kept so that the public OpenTool can later open MP or Fdt for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.Tool;
using Syritia.Archive;
using Syritia.UIFramework;
using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.ToolMediator
{
    /// <summary>
    /// This class implements the <see cref="IToolCaller"/> interface and dispatches the
    /// tool commands to the tool belonging to the selected device controller.
    /// </summary>
    public class ToolMediator : SyritiaComponent, IToolCaller
    {
        #region Fields
        /// <summary>
        /// Set in the startup handler and read by each command method to get the current selection;
        /// unlike objectStore, it is not checked for null.
        /// </summary>
        private IUIFramework2 uiFramework;
        private IObjectStore objectStore;
        /// <summary>
        /// Maps a configured system name to its resolved tool. It is filled once during startup and
        /// read by every command, so it stays null until StartupCompleting has run.
        /// </summary>
        private Dictionary<string, ITool> systemNameToToolDictonary;
        /// <summary>
        /// Device controller passed to the last OpenTool call with system name "VC"; it stays null
        /// until then and is reused by the public OpenTool overload.
        /// </summary>
        private IDeviceController vcDC;
        #endregion

        /// <summary>
        /// Performs the initialization of this tool in its overriding. This method is called
        /// once during the startup.
        /// </summary>
        public override void Initialize()
        {
            // Service lookup and tool resolution are deferred to this handler, so none of the
            // fields are set until the framework raises StartupCompleting.
            ComponentFramework.StartupCompleting +=new EventHandler(ComponentFramework_StartupCompleting);
        }

        /// <summary>
        /// Performs the preparation of the tool functionality
        /// </summary>
        /// <param name="sender">Unused object reference.</param>
        /// <param name="e">Arguments belonging to the custom event handler.</param>
        private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
        {
            // Set the main reference to the library on several services
            uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
            // A missing object store is fatal because OpenTool passes it to every repository
            // command.
            objectStore = GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore == null)
            {
                throw new ServiceNotFoundException("IObjectStore");
            }

            // Setup tools
            ToolConfiguration[] toolConfigurations = (ToolConfiguration[])ConfigurationService.ReadConfiguration("BelneVel.Tool.Configuration");
            // If the section read yields null, the cast also yields null and startup stops with
            // this exception.
            if (toolConfigurations == null)
            {
                throw new ToolGeneralException(
                    string.Format(CultureInfo.InvariantCulture,
                    "The configuration section for '{0}' is not available!", "BelneVel.Tool.Configuration"));
            }

            // The initial capacity equals the number of configuration entries, one per expected
            // tool.
            systemNameToToolDictonary = new Dictionary<string, ITool>(toolConfigurations.Length);
            foreach (ToolConfiguration toolConfiguration in toolConfigurations)
            {
                try
                {
                    // The cast throws InvalidCastException when the component exists but is not an
                    // ITool; the second catch block turns that into a ToolGeneralException.
                    ITool tool = (ITool) ComponentFramework.GetComponent(toolConfiguration.ComponentName);
                    // A second entry with the same SystemName makes Add throw ArgumentException,
                    // which neither catch block handles.
                    systemNameToToolDictonary.Add(toolConfiguration.SystemName, tool);
                    // The tool's SystemName is set to the key it is stored under, so the caption
                    // of the save prompt in OpenTool shows that same name.
                    tool.SystemName = toolConfiguration.SystemName;
                }
                catch (SyritiaComponentNotInstalledException syritiaException)
                {
                    // The framework exception is kept as the inner exception, so the original
                    // cause survives the wrapping.
                    throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                        "The tool '{0}' implemented in component '{1}' is not available.",
                        toolConfiguration.SystemName, toolConfiguration.ComponentName), syritiaException);
                }
                catch (InvalidCastException castException)
                {
                    throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                        "The tool '{0}' does not implement the interface 'ITool'.",
                        toolConfiguration.ComponentName), castException);
                }
            }
        }

        /// <summary>
        /// This method is called when the tool must be displayed. It obtains the selected
        /// device controller and opens the tool for its project.
        /// </summary>
        private void ToolOpenCommand()
        {
            // The selection may be a wrapper; GetSelectedObject unwraps it, and the as-cast gives
            // null for anything that is not a device controller.
            IDeviceController deviceController = GetSelectedObject(uiFramework.SelectedObject) as IDeviceController;
            if (deviceController == null || deviceController.DisplayName == null)
            {
                throw new ToolGeneralException("No device controller selected!");
            }
            string toolSystemName = "";
            // The checks run in order and the first match wins: a display name such as "MP VC"
            // maps to "MP". Contains is case-sensitive, so "mp" matches nothing.
            if (deviceController.DisplayName.Contains("MP"))
            {
                toolSystemName = "MP";
            }
            else if (deviceController.DisplayName.Contains("Fdt"))
            {
                toolSystemName = "Fdt";
            }
            else if (deviceController.DisplayName.Contains("VC") || deviceController.DisplayName.Contains("VisualConfig"))
            {
                toolSystemName = "VC";
            }

            // A display name that matches none of the three checks leaves the name empty.
            if (string.IsNullOrEmpty(toolSystemName))
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                   "No dedicated tool '{0}' found!", deviceController.DisplayName));
            }
            OpenTool(deviceController, toolSystemName);
        }

        private void OpenTool(IDeviceController dc, string toolSystemName)
        {
            // The command needs the object store, the controller and the system name to locate the
            // archive folder that belongs to this controller and tool.
            GetRepositoryForToolCommand repositoryForToolCommand = new GetRepositoryForToolCommand(objectStore, dc, toolSystemName);
            if (repositoryForToolCommand == null)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "No repository for tool {0} retrieved!", toolSystemName));
            }
            // Execute must run before Repository is read; the folder is only available after the
            // command has run.
            repositoryForToolCommand.Execute();

            // Retrieve projekt archive for tool
            IArchiveFolder projectArchiveFolder = repositoryForToolCommand.Repository;

            ITool tool;
            try
            {
                // The indexer throws KeyNotFoundException for a system name that has no
                // configuration entry; it is turned into the same ToolGeneralException as a null
                // entry.
                tool = systemNameToToolDictonary[toolSystemName];
            }
            catch (KeyNotFoundException)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", toolSystemName));
            }
            if (tool == null)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", toolSystemName));
            }

            // Start runs before the current project is inspected; the Fdt tool's Start does
            // nothing, so calling it again is harmless there.
            tool.Start();

            // Prompt user to save or cancel the modifications in active tool.
            if (tool.CurrentProject != null &&
                ((IArchiveFolder)tool.CurrentProject).FullName != projectArchiveFolder.FullName &&
                tool.IsProjectModified)
            {
                // The prompt appears only when the tool holds a different project, compared by
                // archive folder FullName, that has unsaved changes. Yes saves it to its last
                // location; No discards the changes.
                if (MessageBox.Show(Properties.Resources.ProjectModified, tool.SystemName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    tool.SaveProject(null);
                }
                // The flag is cleared whatever the user answers, so the project switch below goes
                // ahead without a second prompt.
                tool.IsProjectModified = false;
            }

            // Remember the VC device controller on which this tool started
            if (toolSystemName == "VC")
            {
                // This is recorded before the project is opened, so it is updated even if opening
                // throws afterwards.
                vcDC = dc;
            }

            // Check if project has is empty
            if (projectArchiveFolder.Files.Count == 0)
            {
                // An archive folder with no files gets a new project. The Fdt tool's NewProject
                // also rejects a folder that has subfolders, so a folder with only subfolders
                // throws there.
                tool.NewProject(projectArchiveFolder);
            }
            else
            {
                tool.OpenProject(projectArchiveFolder);
            }

            // Show MP Tool, because it has no own Tool and the window is currently hidden
            if (toolSystemName == "MP")
            {
                // Only the MP tool is made visible here; the other tools keep their current
                // visibility.
                tool.Visible = true;
            }
        }

        /// <summary>
        /// Issues the save command to the opened tool.
        /// </summary>
        private void ToolSaveCommand()
        {
            // The mapping matches ToolOpenCommand, but here an unmatched display name throws
            // directly from the else branch.
            IDeviceController deviceController = GetSelectedObject(uiFramework.SelectedObject) as IDeviceController;
            if (deviceController == null || deviceController.DisplayName == null)
            {
                throw new ToolGeneralException("No device controller selected!");
            }
            string toolSystemName = "";
            if (deviceController.DisplayName.Contains("MP"))
            {
                toolSystemName = "MP";
            }
            else if (deviceController.DisplayName.Contains("Fdt"))
            {
                toolSystemName = "Fdt";
            }
            else if (deviceController.DisplayName.Contains("VC") || deviceController.DisplayName.Contains("VisualConfig"))
            {
                toolSystemName = "VC";
            }
            else
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                   "No dedicated tool '{0}' found!", deviceController.DisplayName));
            }

            ITool tool;
            try
            {
                tool = systemNameToToolDictonary[toolSystemName];
            }
            catch (KeyNotFoundException)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", toolSystemName));
            }
            if (tool == null)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", toolSystemName));
            }
            // A null argument saves to the tool's last location; the Fdt tool throws
            // ToolProjectNotLoadedException when no project is open.
            tool.SaveProject(null);
        }

        /// <summary>
        /// Method always runs in GUI thread, but compile itself runs async
        /// </summary>
        private void ToolCompileCommand()
        {
            // Compiling always targets the "MP" tool, whatever is selected.
            ITool tool;
            try
            {
                tool = systemNameToToolDictonary["MP"];
            }
            catch (KeyNotFoundException)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", "MP"));
            }
            if (tool == null)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", "MP"));
            }

            // When CanCompile is false, nothing happens; the Fdt tool always reports false.
            if (tool.CanCompile)
            {
                // The handler is attached before CompileAsync so that a completion raised during
                // the call is not missed. It is removed either in the handler itself or when
                // CompileAsync throws ToolCompilerException.
                tool.CompileCompleted += new EventHandler<AsyncCompletedEventArgs>(tool_CompileCompleted);
                try
                {
                    tool.CompileAsync();
                }
                catch (ToolCompilerException)
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // when they share the same target and method.
                    tool.CompileCompleted -= new EventHandler<AsyncCompletedEventArgs>(tool_CompileCompleted);
                }
            }
        }

        private void tool_CompileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ITool tool = sender as ITool;

            // The handler only detaches itself, so each compile call keeps at most one
            // subscription. It assumes the sender is an ITool; any other sender gives null here
            // and the removal throws NullReferenceException.
            tool.CompileCompleted -= new EventHandler<AsyncCompletedEventArgs>(tool_CompileCompleted);
        }

        /// <summary>
        /// This method is called if the system must determine whether the save command is 
        /// enabled or disabled. It returns the needed state of the save command.
        /// </summary>
        /// <returns>A combination of flags to be used for the command.</returns>
        private CommandStates ToolSaveCommandState()
        {
            // A missing or unnamed selection disables the command instead of throwing, but an
            // unconfigured tool still throws below.
            IDeviceController deviceController = GetSelectedObject(uiFramework.SelectedObject) as IDeviceController;
            if (deviceController == null || deviceController.DisplayName == null)
            {
                return CommandStates.None;
            }
            string toolSystemName = "";
            if (deviceController.DisplayName.Contains("MP"))
            {
                toolSystemName = "MP";
            }
            else if (deviceController.DisplayName.Contains("Fdt"))
            {
                toolSystemName = "Fdt";
            }
            else if (deviceController.DisplayName.Contains("VC") || deviceController.DisplayName.Contains("VisualConfig"))
            {
                toolSystemName = "VC";
            }
            else
            {
                return CommandStates.None;
            }

            ITool tool;
            try
            {
                tool = systemNameToToolDictonary[toolSystemName];
            }
            catch (KeyNotFoundException)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", toolSystemName));
            }
            if (tool == null)
            {
                throw new ToolGeneralException(string.Format(CultureInfo.InvariantCulture,
                    "The tool '{0}' was not configured in the tool configuration!", toolSystemName));
            }
            // Saving is enabled only when a project is loaded and has unsaved changes.
            if (tool.CurrentProject == null || !tool.IsProjectModified)
            {
                return CommandStates.None;
            }
            return CommandStates.ExecuteEnabled;
        }

        /// <summary>
        /// Opens the tool with the given system name.
        /// </summary>
        /// <param name="toolSystemNameSource">Tool calling the tool mediator.</param>
        /// <param name="toolSystemName">System name of the tool to open.</param>
        public void OpenTool(string toolSystemNameSource, string toolSystemName)
        {
            // Only a caller passing "VC" as its source may open another tool this way.
            if (toolSystemNameSource != "VC")
            {
                throw new ArgumentException("Only tools by VisualConfig are allowed to be started!", toolSystemNameSource);
            }
            // Only "MP" and "Fdt" may be opened, and only after a "VC" open has recorded vcDC.
            if (toolSystemName == "MP" || toolSystemName == "Fdt")
            {
                if (vcDC == null)
                {
                    throw new ToolGeneralException("VisualConfig was not started by a valid project yet!");
                }
                // The remembered controller is reused, so the target tool opens the repository of
                // that controller under its own system name.
                OpenTool(vcDC, toolSystemName);
            }
            else
            {
                throw new ArgumentException("The tool to start is not allowed to be used!", toolSystemName);
            }
        }

        /// <summary>
        /// Unwraps the selection in this order: the single SelectedObject, then FocusedObject, then
        /// the first item of SelectedObjects. A value that is not an ISelectedObject is returned as
        /// it is.
        /// </summary>
        private static object GetSelectedObject(object selectedObject)
        {
            object resultObj = selectedObject;
            ISelectedObject selectedObjectInterface = resultObj as ISelectedObject;

            if (selectedObjectInterface != null)
            {
                if (selectedObjectInterface.SelectedObject != null)
                {
                    resultObj = selectedObjectInterface.SelectedObject;
                }
                else if (selectedObjectInterface.SelectedObjects != null)
                {
                    // FocusedObject is used only when SelectedObjects is non-null; if
                    // SelectedObjects is null, the wrapper itself is returned.
                    if (selectedObjectInterface.FocusedObject != null)
                    {
                        resultObj = selectedObjectInterface.FocusedObject;
                    }
                    else
                    {
                        // With an empty collection, the wrapper itself is returned, and the
                        // callers' as-cast then gives null unless the wrapper is itself a device
                        // controller.
                        System.Collections.IEnumerator enumerator = selectedObjectInterface.SelectedObjects.GetEnumerator();
                        if (enumerator.MoveNext())
                        {
                            resultObj = enumerator.Current;
                        }
                    }
                }
            }
            return resultObj;
        }
    }
}
