using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.FileUpdate
{
    /// <summary>
    /// Provides the access on the file update actions of an option description.
    /// </summary>
    internal static class FileUpdateActionAccessor
    {
        /// <summary>
        /// Name of node name of the comment.
        /// </summary>
        private const string CommentPropertyName = "Comment";

        /// <summary>
        /// Name of node name of the content.
        /// </summary>
        private const string ContentPropertyName = "Content";

        /// <summary>
        /// Name of file updates node.
        /// </summary>
        private const string FileUpdatesNodeName = "FileUpdates";

        /// <summary>
        /// Name of node name of the name.
        /// </summary>
        private const string NamePropertyName = "Name";

        /// <summary>
        /// Root node name of the platform nodes.
        /// </summary>
        private const string PlatformRootName = "PlatformObjects";

        /// <summary>
        /// Name of node name of the source file names.
        /// </summary>
        private const string SourceFilePropertyName = "SourceFile";

        /// <summary>
        /// Name of node name of the target file name.
        /// </summary>
        private const string TargetPropertyName = "Target";

        /// <summary>
        /// Name of node name of the tool.
        /// </summary>
        private const string ToolPropertyName = "Tool";

        #region Methods

        /// <summary>
        /// Gets a list of file update actions of a option description specific dependency.
        /// </summary>
        /// <param name="optionDescription">Option description containing the dependency data.</param>
        /// <param name="rootNode">Root node of the dependency data.</param>
        /// <returns> List of <see cref="FileUpdateAction"/>.</returns>
        internal static IList<FileUpdateAction> GetFileUpdateActions(IOptionDescription optionDescription,
            string rootNode = null)
        {
            #region initialization

            // With no root node given, the default "FileUpdates" node at the top of the properties
            // is read. Otherwise the node is read under the root, for example a root "A\B" gives
            // "A\B\FileUpdates".
            var fileUpdatesNodeName = string.IsNullOrEmpty(rootNode)
                                      ? FileUpdatesNodeName
                                      : StringExtensions.PathCombine(rootNode, FileUpdatesNodeName);

            var fileUpdatesNode = GetFileUpdatesNode(optionDescription, fileUpdatesNodeName);

            #endregion initialization

            // When the node is missing, the result is an empty list rather than null, so callers
            // can always enumerate it.
            if (fileUpdatesNode == null)
            {
                return new List<FileUpdateAction>();
            }

            var fileUpdateActions = new List<FileUpdateAction>();

            foreach (var actionNode in fileUpdatesNode.Nodes)
            {
                // Any missing text value becomes an empty string. A missing tool becomes XchgFile.
                var fileUpdateAction = new FileUpdateAction
                {
                    Comment = actionNode.GetValue(CommentPropertyName, string.Empty),
                    Content = actionNode.GetValue(ContentPropertyName, string.Empty),
                    Name = actionNode.GetValue(NamePropertyName, string.Empty),
                    TargetFile = actionNode.GetValue(TargetPropertyName, string.Empty),
                    Tool = actionNode.GetValue(ToolPropertyName, Interfaces.FileManipulation.FileManipulationTool.XchgFile),
                };

                // Every child node of an action is taken as one source file, in store order. A
                // child without a SourceFile value adds an empty string to the list.
                foreach (var sourceFileNode in actionNode.Nodes)
                {
                    var fileName = sourceFileNode.GetValue(SourceFilePropertyName, string.Empty);
                    fileUpdateAction.SourceFiles.Add(fileName);
                }

                fileUpdateActions.Add(fileUpdateAction);
            }

            return fileUpdateActions;
        }

        /// <summary>
        /// Deletes old and saves new file update action based data, in context of option dependencies.
        /// </summary>
        /// <param name="fileUpdateActionContainers">The file update actions with dependency node data.</param>
        /// <param name="optionDescription">The object store.</param>
        /// <param name="rootNode">
        /// Complete name of the node under which the node .
        /// This name must be complete, in other words '\\' has to separate the single parts of the name.
        /// </param>
        internal static void SetFileUpdateActions(
            IList<DependencyFileInfoContainer<FileUpdateAction>> fileUpdateActionContainers,
            IOptionDescription optionDescription, string rootNode = null)
        {
            #region initialization

            // Saving replaces the stored actions, never merges with them. The default node and
            // every platform FileUpdates node are removed before anything is written.
            var fileUpdatesRootNode = string.IsNullOrEmpty(rootNode)
                                      ? FileUpdatesNodeName
                                      : StringExtensions.PathCombine(rootNode, FileUpdatesNodeName);

            #endregion initialization

            #region remove default update nodes

            // The removal happens before the null or empty check below, so passing no containers
            // clears all stored file update actions.
            if (optionDescription.PropertiesRoot.ContainsNode(fileUpdatesRootNode))
            {
                var fileUpdatesNode = GetFileUpdatesNode(optionDescription, fileUpdatesRootNode);
                fileUpdatesNode.Remove();
            }

            #endregion remove default update nodes

            #region remove update nodes for platforms

            if (optionDescription.PropertiesRoot.ContainsNode(PlatformRootName))
            {
                DeletePlatformFileUpdateNodes(optionDescription);
            }

            #endregion remove update nodes for platforms

            if ((fileUpdateActionContainers == null) || !fileUpdateActionContainers.Any())
            {
                return;
            }

            #region add new file update actions data

            // Containers with equal dependency node data, as judged by DependencyNodeDataComparer,
            // are written into one shared FileUpdates node.
            var groupedFileUpdateActions = fileUpdateActionContainers.GroupBy(container => container.DependencyFileInfo.DependencyNodeDatas,
                                                                     new DependencyNodeDataComparer());
            foreach (var fileUpdateAction in groupedFileUpdateActions)
            {
                IPropertiesNode rootNode2;
                // An empty dependency key means the actions apply to every platform and go into
                // the default node. Any other key goes under a PlatformObjects sub node.
                if (!fileUpdateAction.Key.Any())
                {
                    rootNode2 = CreateFileUpdatesNode(optionDescription, fileUpdatesRootNode);
                }
                else
                {
                    var platformNodeName = GetNewPlatformNodeName(fileUpdateAction.Key);
                    var subNodeName = StringExtensions.PathCombine(platformNodeName, FileUpdatesNodeName);

                    rootNode2 = CreateFileUpdatesNode(optionDescription, subNodeName);

                    // set the controller type and version
                    var platformNode = optionDescription.PropertiesRoot.GetNode(platformNodeName);
                    // Controller type and version are taken from the first platform entry of the
                    // key. A key without a platform entry makes First throw here.
                    platformNode.SetValue(nameof(PlatformDependencyNodeData.ControllerType),
                        fileUpdateAction.Key.OfType<PlatformDependencyNodeData>().First().ControllerType);
                    // This literal property name must stay equal to the name under which the
                    // controller version is read back elsewhere.
                    platformNode.SetValue("ControllerVersion",
                        fileUpdateAction.Key.OfType<PlatformDependencyNodeData>().First().Version);
                }

                SetNewFileUpdateNode(rootNode2, fileUpdateAction.ToList());
            }

            #endregion add new file update actions data
        }

        /// <summary>
        /// Adds new non-default file update nodes.
        /// They are created as sub nodes of the platform node.
        /// </summary>
        /// <param name="optionDescription">Option description object.</param>
        /// <param name="rootNode">Root node name to where file update node should be added.</param>
        /// <returns>Newly created file updates node.</returns>
        private static IPropertiesNode CreateFileUpdatesNode(INamedDomainModule optionDescription,
                                                             string rootNode)
        {
            return optionDescription.PropertiesRoot.CreateNode(rootNode);
        }

        /// <summary>
        /// Delete the platform file update nodes which may be created by previous operations.
        /// </summary>
        /// <param name="optionDescription">Option description object.</param>
        private static void DeletePlatformFileUpdateNodes(IOptionDescription optionDescription)
        {
            var rootNode = optionDescription.PropertiesRoot.GetNode(PlatformRootName);
            foreach (var controllerNode in rootNode.Nodes)
            {
                // Only each platform's FileUpdates sub node is removed. The platform node itself,
                // with its controller type and version values, stays in place.
                var defaultName = controllerNode.DefaultName();
                var fileUpdateRootNode = StringExtensions.PathCombine(PlatformRootName, defaultName, FileUpdatesNodeName);
                var platformFileUpdateRootNode = GetFileUpdatesNode(optionDescription, fileUpdateRootNode);

                if (platformFileUpdateRootNode != null)
                {
                    platformFileUpdateRootNode.Remove();
                }
            }
        }

        /// <summary>
        /// Gets the file updates node.
        /// </summary>
        /// <param name="optionDescription">The option description object.</param>
        /// <param name="rootNode"> The root node where the file updates node is saved.</param>
        /// <returns>
        /// Returns <see cref="IPropertiesNode"/> if <paramref name="optionDescription"/> node is not null otherwise
        /// <c>null</c>.
        /// </returns>
        private static IPropertiesNode GetFileUpdatesNode(INamedDomainModule optionDescription, string rootNode)
        {
            // Returns null when there is no properties root. When a root exists, the result is
            // whatever GetNode returns for the path.
            return optionDescription.PropertiesRoot != null
                   ? optionDescription.PropertiesRoot.GetNode(rootNode)
                   : null;
        }

        /// <summary>
        /// Creates the name for the new platform node.
        /// </summary>
        /// <param name="dependencyNodeData"> The dependency node data.</param>
        /// <returns> Formatted platform node name.</returns>
        private static string GetNewPlatformNodeName(IEnumerable<DependencyNodeData> dependencyNodeData)
        {
            // FirstOrDefault gives null when the data holds no platform entry. The formatting call
            // is then made on null.
            var platformDependencyNodeData = dependencyNodeData.OfType<PlatformDependencyNodeData>().FirstOrDefault();
            return @"{0}\{1}".FormatInvariant(PlatformRootName,
                                              platformDependencyNodeData.ToFormattedDependencyNodeDataString(false));
        }

        /// <summary>
        /// Sets the properties of the file update node for a platform or the option description and
        /// all its update action.
        /// </summary>
        /// <param name="rootNode">The file updates node.</param>
        /// <param name="extendedFileUpdateActions">Extended file update action.</param>
        private static void SetNewFileUpdateNode(IPropertiesNode rootNode,
            IEnumerable<DependencyFileInfoContainer<FileUpdateAction>> extendedFileUpdateActions)
        {
            foreach (var updateAction in extendedFileUpdateActions)
            {
                // Names must be set and must be unique within one FileUpdates node, compared
                // case-insensitively in the invariant culture. A duplicate throws after the
                // earlier actions of the same call are already written.
                if (string.IsNullOrEmpty(updateAction.ReferenceClass.Name))
                {
                    throw new InvalidOperationException("Name of the file update action is not set.");
                }

                if (rootNode.Nodes.Any(n => n.GetValue(NamePropertyName, string.Empty)
                                             .Equals(updateAction.ReferenceClass.Name,
                                                     StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException(
                        "File update action with name '{0}' already exists.".FormatInvariant(
                            updateAction.ReferenceClass.Name));
                }

                // Action and source file nodes get fresh GUID names, so node names never collide.
                // The Name value, not the node name, identifies an action.
                var newActionNode = rootNode.CreateNode(Guid.NewGuid().ToString("D"));
                newActionNode.SetValue(CommentPropertyName, updateAction.ReferenceClass.Comment);
                newActionNode.SetValue(ContentPropertyName, updateAction.ReferenceClass.Content);
                newActionNode.SetValue(NamePropertyName, updateAction.ReferenceClass.Name);
                newActionNode.SetValue(TargetPropertyName, updateAction.ReferenceClass.TargetFile);
                newActionNode.SetValue(ToolPropertyName, updateAction.ReferenceClass.Tool);

                foreach (var sourceFile in updateAction.ReferenceClass.SourceFiles)
                {
                    var sourceFileNode = newActionNode.CreateNode(Guid.NewGuid().ToString("D"));
                    sourceFileNode.SetValue(SourceFilePropertyName, sourceFile);
                }
            }
        }

        #endregion Methods
    }
}
