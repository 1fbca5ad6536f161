/*
 * Rebuilds treeItems from the active project of mpApplication. The result is a single project root
 * with a hardware node. That node holds a network-variables node and the configurations; each
 * configuration holds a global-variables node and its resources, and each resource holds its
 * variables plus the program instances of all its tasks with their FB instances. A node that
 * stands for a variables collection carries that collection's logical name as its third
 * constructor argument. Without an application, an open project or an active project the list is
 * left empty. A COMException anywhere is traced and clears the list, so callers see either the
 * whole tree or nothing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Syritia.SignalConnection.Adapter.MP.Properties;
using SYRITIALib;

namespace Syritia.SignalConnection.Adapter.MP
{
    /// <summary>
    /// The signal tree of the open soft-PLC project: project, hardware with its network variables,
    /// configurations, resources, program and function block instances. Each node that holds
    /// variables carries their logical name as Tag.
    /// </summary>
    partial class SignalProvider
    {
        public void CreateTreeItemList()
        {
            // The list is created on first use and cleared on every call, so items from an earlier
            // build are always dropped.
            if (treeItems == null)
                treeItems = new List<ITreeItem>();
            treeItems.Clear();
            if (mpApplication == null)
                return;
            try
            {
                if (mpApplication.IsProjectOpen() == false)
                    return;
                var project = mpApplication.ActiveProject;
                if (project == null)
                    return;
                // A project with no name gets the resource text as its label.
                var projectItem = new TreeItem(string.IsNullOrEmpty(project.Name) ? Resources.ProjectNodeName : project.Name,
                    ProjectIconName);
                var hardware = project.Hardware;
                if (hardware != null)
                {
                    var hardwareItem = new TreeItem(Resources.HardwareNodeName, HardwareIconName);
                    AddVariablesItem(hardwareItem, hardware.Variables, NetworkVariablesIconName);
                    // The COM collections are iterated untyped, and each element is cast to its
                    // type by the foreach.
                    foreach (Configuration configuration in hardware.Configurations)
                    {
                        var configurationItem = new TreeItem(configuration.Name, ConfigurationIconName);
                        AddVariablesItem(configurationItem, configuration.Variables, GlobalVariablesIconName);
                        foreach (Resource resource in configuration.Resources)
                            configurationItem.AddSubItem(CreateResourceItem(resource));
                        hardwareItem.AddSubItem(configurationItem);
                    }
                    projectItem.AddSubItem(hardwareItem);
                }
                // The root is added only after its subtree is complete; on failure the catch
                // clears the list anyway.
                treeItems.Add(projectItem);
            }
            catch (COMException ex)
            {
                Tracing.SyritiaSignalConnectionMPImpl.TraceEvent(TraceEventType.Error, 0, ex.Message);
                // Clearing here drops a root that might already have been added, so no partial
                // tree is left.
                treeItems.Clear();
            }
        }

        TreeItem CreateResourceItem(Resource resource)
        {
            var resourceItem = new TreeItem(resource.Name, ResourceIconName);
            AddVariablesItem(resourceItem, resource.Variables, GlobalVariablesIconName);
            // Tasks get no node of their own: the program instances of all tasks are put directly
            // under the resource.
            foreach (Task task in resource.Tasks)
            {
                foreach (ProgramInstance programInstance in task.ProgramInstances)
                {
                    // Program and FB instance nodes carry their own logical name instead of
                    // getting a separate variables child; the value is null when the instance has
                    // no variables collection.
                    var programItem = new TreeItem(programInstance.Name, ProgramInstanceIconName,
                        LogicalNameOf(programInstance.Variables));
                    foreach (FbInstance fbInstance in programInstance.FbInstances)
                        programItem.AddSubItem(new TreeItem(fbInstance.Name, FbInstanceIconName,
                            LogicalNameOf(fbInstance.Variables)));
                    resourceItem.AddSubItem(programItem);
                }
            }
            return resourceItem;
        }

        static void AddVariablesItem(TreeItem parent, Variables variables, string iconName)
        {
            // A missing collection adds no node.
            if (variables == null)
                return;
            // The label is derived from the logical name by GetVariablesCollectionName, while the
            // raw logical name is kept on the node.
            parent.AddSubItem(new TreeItem(GetVariablesCollectionName(variables.LogicalName), iconName,
                variables.LogicalName));
        }

        static string LogicalNameOf(Variables variables)
        {
            return variables == null ? null : variables.LogicalName;
        }
    }
}
