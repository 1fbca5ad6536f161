/*
 * Builds a tree of DtmTreeNode objects from the FDT project stored in a controller's custom file
 * archive. Each public CreateDtmTree overload delegates to the private one. That method copies the
 * stored project to a temp file and opens it through the mediator. It may then disable the
 * Profinet device stack and remove nodes by system tag, and builds the tree from the container's
 * project. The container's Project is read only between OpenProject and CloseProject, so those
 * edits and the tree reflect the opened file. Reuse flags are then copied from the controller's
 * "Fdt" properties nodes, matched by system tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

using Syritia.Archive;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.IO;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler {
    /// <summary>
    ///   Used to build the test DtmTree for the DTM Tree Based Configurator.
    /// </summary>
    public class DtmTreeBuilder : IDtmTreeBuilder {
        #region Public Methods
        /// <summary>
        ///   Creates the device tree using the fdt mediator, container and controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="fdtMediator">The FDT mediator.</param>
        /// <param name="fdtContainer">The FDT container.</param>
        /// <param name="importProfinetDeviceStackDialogLauncher">The WPF dialog launcher to launch the import profinet dialog.</param>
        /// <returns>The dtm tree node (target device).</returns>
        public IDtmTreeNode CreateDtmTree(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer, IImportProfinetDeviceStackDialogLauncher importProfinetDeviceStackDialogLauncher) {
            // With a launcher and no adapter, the Profinet branch runs whenever a stack device
            // exists, and the user's dialog answer decides whether it is disabled. No nodes are
            // removed because the tag list is null.
            return this.CreateDtmTree(controller, fdtMediator, fdtContainer, null, null, importProfinetDeviceStackDialogLauncher);
        }

        /// <summary>
        ///   Creates the device tree using the fdt mediator, container and controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="fdtMediator">The FDT mediator.</param>
        /// <param name="fdtContainer">The FDT container.</param>
        /// <param name="dtmSystemTagsToExclude">A list of dtm tags for nodes that shall be kept from deletion.</param>
        /// <param name="profinetDeviceStackNode">Adapter for a <see cref="ProjectNode"/> that holds the values for the command for importing a profinet-device-configuration-file.</param>
        /// <returns>The dtm tree node (target device).</returns>
        public IDtmTreeNode CreateDtmTree(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer, IList<string> dtmSystemTagsToExclude, ProjectNodeAdapter profinetDeviceStackNode) {
            // With no launcher, the Profinet stack is disabled only when the adapter's Checked is
            // explicitly false. A null adapter or a null Checked leaves it untouched.
            return this.CreateDtmTree(controller, fdtMediator, fdtContainer, dtmSystemTagsToExclude, profinetDeviceStackNode, null);
        }

        /// <summary>
        ///   Creates the device tree using the fdt mediator, container and controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="fdtMediator">The FDT mediator.</param>
        /// <param name="fdtContainer">The FDT container.</param>
        /// <returns>The dtm tree node (target device).</returns>
        public IDtmTreeNode CreateDtmTree(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer) {
            // With every optional argument null, both the Profinet handling and the node removal
            // are skipped.
            return this.CreateDtmTree(controller, fdtMediator, fdtContainer, null, null, null);
        }

        #endregion

        #region Internals
        /// <summary>
        /// Returns a temp copy of the stored FDT project, which the caller must delete, or null
        /// when the archive has no project file. Path.GetTempFileName already creates an empty
        /// file, so it is deleted on the null path to avoid leaving it behind.
        /// </summary>
        internal static FileInfo ExtractFdtProject(IDeviceController controller) {
            var tempFile = new FileInfo(Path.GetTempFileName());

            IArchiveFile fdt = DtmTreeBuilder.GetRepository(controller, ProjectsHandler.FdtToolName).GetFile(ProjectsHandler.FdtToolProjectName);
            if (!fdt.Exists) {
                tempFile.Delete();
                return null;
            }

            fdt.Copy(tempFile, false, true);

            return tempFile;
        }

        /// <summary>
        ///   Fills the nodes recursively for the fdt children.
        /// </summary>
        internal static void FillNodes(ICollection<IDtmTreeNode> nodes, IEnumerable<IDtmProxy> fdtChildren) {
            if (nodes == null) {
                throw new ArgumentNullException("nodes");
            }
            if (fdtChildren == null) {
                throw new ArgumentNullException("fdtChildren");
            }

            // Walks the proxies depth-first, giving each one a node and filling that node's
            // children recursively from the proxy's DtmChildren.
            foreach (IDtmProxy dtm in fdtChildren) {
                var node = new DtmTreeNode
                           {
                               DtmProxy = dtm, 
                               DtmProxyParametersAsString = dtm.GetParametersAsString(), 
                               DtmSystemTag = dtm.SystemTag, 
                               Icon = dtm.Icon
                           };
                // An empty name is replaced on the proxy itself, not only on the node, so the
                // change is visible to later users of the proxy.
                if (string.IsNullOrEmpty(dtm.Name))
                    dtm.Name = dtm.OriginalName;
                node.Name = dtm.Name;
                nodes.Add(node);
                DtmTreeBuilder.FillNodes(node.Nodes, dtm.DtmChildren);
            }
        }

        /// <summary>
        /// Gets the project data folder.
        /// </summary>
        /// <param name="controller">The controller for the project.</param>
        /// <param name="toolName">Name of the tool.</param>
        /// <returns>The project data folder.</returns>
        internal static IArchiveFolder GetRepository(IDomainObject controller, string toolName) {
            // An empty or null toolName returns the controller's root archive folder instead of a
            // tool subfolder.
            IArchiveFolder repository = controller.Root().CustomFileArchive.GetFolder(ExternalFilesUtilities.GetRootPath(controller));
            return string.IsNullOrEmpty(toolName) ? repository : repository.GetFolder(toolName);
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///   Adjusts the reuse device values.
        /// </summary>
        private void AdjustReuseDeviceValues(IEnumerable<IDtmTreeNode> dtmTreeNodes, IDictionary<string, IPropertiesNode> propertiesNodesBySystemTags) {
            // Recursion continues only below nodes that have a matching properties entry, so
            // children of an unmatched node keep their default Reuse value. The stored value must
            // be a boxed bool for the cast to succeed.
            foreach (IDtmTreeNode n in dtmTreeNodes) {
                IPropertiesNode propertiesNode;
                propertiesNodesBySystemTags.TryGetValue(n.DtmSystemTag, out propertiesNode);
                if (propertiesNode != null) {
                    if (propertiesNode.Properties.Contains("Reuse")) {
                        n.Reuse = (bool)propertiesNode.Properties["Reuse"].Value;
                    }
                    this.AdjustReuseDeviceValues(n.Nodes, propertiesNodesBySystemTags);
                }
            }
        }

        private IDtmTreeNode CreateDtmTree(IDeviceController controller, IFdtMediator2 fdtMediator, ISyritiaFdtContainer fdtContainer, IList<string> dtmSystemTagsToExclude, ProjectNodeAdapter profinetDeviceStackNode, IImportProfinetDeviceStackDialogLauncher importProfinetDeviceStackDialogLauncher) {
            // Returns null without touching the mediator when the controller holds no data for the
            // FDT tool or the project file is missing.
            if (!GetRepositoryForToolCommand.ContainsDataForTool(controller, ProjectsHandler.FdtToolName))
                return null;

            FileInfo fdtProjectFilePath = ExtractFdtProject(controller);
            if (fdtProjectFilePath == null)
                return null;

            // The finally closes the project and deletes the temp file even when opening or
            // editing throws. CloseProject is therefore also called if OpenProject itself failed.
            try {
                fdtMediator.OpenProject(fdtProjectFilePath.FullName);

                // The Profinet search runs before node removal, so it sees the top-level children
                // as stored. The tree is built afterwards, so it reflects both changes.
                this.HandleProfinetDeviceStackParameters(profinetDeviceStackNode, fdtContainer.Project.Children, importProfinetDeviceStackDialogLauncher);

                this.RemoveNodesFromFdtProject(fdtContainer.Project, dtmSystemTagsToExclude);

                IDtmTreeNode dtmTree = this.CreateDtmTreeFromFdtProject(controller, fdtContainer);

                return dtmTree;
            } finally {
                fdtMediator.CloseProject();
                FileExtended.DeleteIfExisting(fdtProjectFilePath.FullName);
            }
        }

        /// <summary>
        ///   Creates the device tree using the fdt container and controller.
        /// </summary>
        public IDtmTreeNode CreateDtmTreeFromFdtProject(IDeviceController controller, ISyritiaFdtContainer fdtContainer) {
            // The root node wraps the container's project itself. Project must implement
            // IDtmProxy, or the parameter read on the next line fails on a null proxy.
            var target = new DtmTreeNode {
                DtmProxy = fdtContainer.Project as IDtmProxy
            };
            target.DtmProxyParametersAsString = target.DtmProxy.GetParametersAsString();
            FillNodes(target.Nodes, fdtContainer.Project.Children.Cast<IDtmProxy>());

            if (controller.PropertiesRoot != null && controller.PropertiesRoot.ContainsNode("Fdt")) {
                // Flattens every node under "Fdt" in preorder and keys it by its "SystemTag"
                // value. ToDictionary throws if two nodes share a tag or a tag is null.
                Dictionary<string, IPropertiesNode> propertiesNodesBySystemTags = this.GetAllNodes(controller.PropertiesRoot.GetPropertiesNode("Fdt").Nodes).ToList().ToDictionary(propertiesNode => propertiesNode.GetValue<string>("SystemTag"));
                this.AdjustReuseDeviceValues(target.Nodes, propertiesNodesBySystemTags);
            }
            return target;
        }

        /// <summary>
        /// Checks the current level first, then searches each child's subtree in order. If tag X is
        /// a direct child B and also a grandchild under child A, B is returned.
        /// </summary>
        private IProjectNode FindChild(IList<IProjectNode> children, string dtmSystemTag) {
            if (children == null) {
                return null;
            }
            IProjectNode child = children.FirstOrDefault(c => c.SystemTag == dtmSystemTag);
            return child ?? children.Select(c => this.FindChild(c.Children, dtmSystemTag)).FirstOrDefault(subChild => subChild != null);
        }

        /// <summary>
        /// Yields, in preorder, nodes whose tag is absent from the list. A listed node is skipped
        /// together with its whole subtree. For A(B(C)) with B listed, only A is yielded.
        /// </summary>
        private IEnumerable<IProjectNode> FindChildrenNotInList(IList<IProjectNode> children, List<string> dtmSystemTag) {
            if (children != null) {
                foreach (IProjectNode child in children.Where(child => !dtmSystemTag.Contains(child.SystemTag))) {
                    yield return child;

                    foreach (IProjectNode subChild in this.FindChildrenNotInList(child.Children, dtmSystemTag)) {
                        yield return subChild;
                    }
                }
            }
        }

        private void HandleProfinetDeviceStackParameters(ProjectNodeAdapter profinetDeviceStackNode, IList<IProjectNode> projectNodes, IImportProfinetDeviceStackDialogLauncher importProfinetDeviceStackDialogLauncher) {
            // && binds tighter than ||, so the branch runs when the adapter is present with
            // Checked false, or whenever a launcher is given.
            if (profinetDeviceStackNode != null && profinetDeviceStackNode.Checked != null && !profinetDeviceStackNode.Checked.Value || importProfinetDeviceStackDialogLauncher != null) {
                IDtmProxy profinetDeviceStackDevice = this.GetDtmWithProfinetDeviceStack(projectNodes);
                if (profinetDeviceStackDevice == null)
                    return;

                // Answering Yes keeps the stack active. Any other dialog result falls through and
                // disables it.
                if (importProfinetDeviceStackDialogLauncher != null && importProfinetDeviceStackDialogLauncher.ShowDialog() == MessageBoxResult.Yes) {
                    return;
                }
                string updatedParametersAsString = ProfinetDeviceDescription.DisableProfinetDeviceStack(profinetDeviceStackDevice.GetParametersAsString());
                profinetDeviceStackDevice.SetParameters(updatedParametersAsString);
            }
        }

        private IDtmProxy GetDtmWithProfinetDeviceStack(IList<IProjectNode> projectNodes) {
            // Only the top-level nodes are searched. The first node accepted by
            // IsProfinetCommunicationDevice is used, and null results if it is not an IDtmProxy or
            // its stack is inactive.
            var profinetCommunicationDevice = projectNodes.FirstOrDefault(ControllerConfigurationHandler.IsProfinetCommunicationDevice) as IDtmProxy;
            return profinetCommunicationDevice != null && ProfinetDeviceDescription.IsProfinetDeviceStackActive(profinetCommunicationDevice.GetParametersAsString()) ? profinetCommunicationDevice : null;
        }

        /// <summary>
        /// Removes every node whose tag is not in the list, while listed nodes and their subtrees
        /// stay. The matches are copied with ToList first, so the project's children are not
        /// changed while they are being enumerated. A null list fails at the Contains call inside
        /// the search.
        /// </summary>
        public void CleanNodesFromFdtProject(IProject fdtProject, List<string> dtmSystemTagsToFilter) {
            if (fdtProject == null)
                return;

            var childNodeToRemove = this.FindChildrenNotInList(fdtProject.Children, dtmSystemTagsToFilter).ToList();
            foreach (IProjectNode projectNode in childNodeToRemove) {
                fdtProject.Remove(projectNode, true, true);
            }
        }

        /// <summary>
        /// For each tag, only the first matching node found by FindChild is removed. Tags with no
        /// match are ignored, and a null or empty list does nothing.
        /// </summary>
        private void RemoveNodesFromFdtProject(IProject fdtProject, IList<string> dtmSystemTagsToFilter) {
            if (fdtProject == null || dtmSystemTagsToFilter == null || !dtmSystemTagsToFilter.Any())
                return;

            foreach (string dtmSysTags in dtmSystemTagsToFilter) {
                IProjectNode nodeToRemove = this.FindChild(fdtProject.Children, dtmSysTags);
                if (nodeToRemove != null)
                    fdtProject.Remove(nodeToRemove, true, true);
            }
        }

        /// <summary>
        /// Lazily flattens the properties tree in preorder, yielding each parent before its
        /// descendants.
        /// </summary>
        private IEnumerable<IPropertiesNode> GetAllNodes(IEnumerable<IPropertiesNode> propertiesNodes) {
            foreach (IPropertiesNode node in propertiesNodes) {
                yield return node;

                foreach (var subNode in this.GetAllNodes(node.Nodes)) {
                    yield return subNode;
                }
            }
        }
        #endregion
    }
}
