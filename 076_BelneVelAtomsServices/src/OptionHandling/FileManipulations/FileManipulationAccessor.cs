namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
    using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Class that handles the manipulations to the PropertiesRoot of the option description for file manipulations
    /// </summary>
    internal static class FileManipulationAccessor
    {
        /// <summary>
        /// Name of the property 'ActionType'.
        /// </summary>
        private const string ActionTypePropertyName = "ActionType";

        /// <summary>  
        /// The additional files node name.  
        /// </summary>  
        private const string AdditionalFilesNodeName = "AdditionalFiles";

        /// <summary>
        /// Name of the property 'Content'.
        /// </summary>
        private const string ContentPropertyName = "Content";

        /// <summary>
        /// Name of the property 'DependingOption'.
        /// </summary>
        private const string DependingOptionPropertyName = "DependingOption";

        /// <summary> 
        /// Name of the property 'FileManipulationTool'.
        /// </summary>
        private const string FileManipulationToolPropertyName = "FileManipulationTool";

        /// <summary>  
        /// The file manipulation node name.  
        /// </summary>  
        private const string FileManipulationsNodeName = "FileManipulations";

        /// <summary>
        /// Name of the property 'IgnoreFileHistory'.
        /// </summary>
        private const string IgnoreFileHistoryOnReinstallPropertyName = "IgnoreFileHistory";

        /// <summary>
        /// Name of the property 'IgnoreFileHistoryOnUpdate'.
        /// </summary>
        private const string IgnoreFileHistoryOnUpdatePropertyName = "IgnoreFileHistoryOnUpdate";

        /// <summary>
        /// Name of the property 'Name'.
        /// </summary>
        private const string NamePropertyName = "Name";

        /// <summary>  
        /// The parameters node name.  
        /// </summary>  
        private const string ParametersNodeName = "Parameters";

        /// <summary>
        /// The name of the root node for platform objects.
        /// </summary>
        private const string PlatformRootName = "PlatformObjects";

        /// <summary>
        /// Name of the property 'TargetFile'.
        /// </summary>
        private const string TargetFilePropertyName = "TargetFile";

        /// <summary>
        /// Gets the file manipulations.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="rootNode">The root node.</param>
        /// <returns>
        /// Read <see cref="FileManipulation" />s.
        /// </returns>
        internal static IList<FileManipulation> GetFileManipulations(
            IOptionDescription optionDescription,
            string rootNode = null)
        {
            // Without a root node the path is the top-level FileManipulations node; with one, it
            // is that node's FileManipulations child, for example a platform node path.
            string path = string.IsNullOrEmpty(rootNode)
                               ? FileManipulationsNodeName
                               : StringExtensions.PathCombine(rootNode, FileManipulationsNodeName);
            IPropertiesNode fileManipulationNode = GetFileManipulationsNode(optionDescription, path);
            // A missing node or missing PropertiesRoot yields an empty list, never null.
            if (fileManipulationNode == null)
            {
                return new List<FileManipulation>();
            }

            var fileManipulations = new List<FileManipulation>();
            foreach (var node in fileManipulationNode.Nodes)
            {
                var fileManipulation = new FileManipulation
                {
                    Name =
                        node.GetValue(
                            NamePropertyName,
                            node.DefaultName()),
                    TargetFile =
                        node.GetValue(
                            TargetFilePropertyName,
                            string.Empty),
                    IgnoreFileHistoryOnReinstall =
                        node.GetValue(
                            IgnoreFileHistoryOnReinstallPropertyName,
                            false),
                    IgnoreFileHistoryOnUpdate =
                        node.GetValue(
                            IgnoreFileHistoryOnUpdatePropertyName,
                            true),
                    DependingOption =
                        node.GetValue(
                            DependingOptionPropertyName,
                            string.Empty)
                };
                // The actions are enumerated lazily, and AddRange forces them here, so a malformed
                // action node throws while this manipulation is being read.
                var fileManipulationActions = GetFileManipulationActions(node, fileManipulation);
                fileManipulation.Actions.AddRange(fileManipulationActions);
                fileManipulations.Add(fileManipulation);
            }

            return fileManipulations;
        }

        /// <summary>
        /// Sets the extended file manipulations to the option description.
        /// </summary>
        /// <param name="fileManipulationContainers">The extended file manipulations.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="rootNode">The root node.</param>
        internal static void SetFileManipulations(
            IList<DependencyFileInfoContainer<FileManipulation>> fileManipulationContainers,
            IOptionDescription optionDescription,
            string rootNode = null)
        {
            string path = string.IsNullOrEmpty(rootNode)
                               ? FileManipulationsNodeName
                               : StringExtensions.PathCombine(rootNode, FileManipulationsNodeName);
            // All existing manipulation nodes, the plain one and every per-platform one, are
            // removed before anything is written, so this call fully replaces the stored set
            // rather than merging with it.
            if (optionDescription.PropertiesRoot.ContainsNode(path))
            {
                GetFileManipulationsNode(optionDescription, path).Remove();
            }

            if (optionDescription.PropertiesRoot.ContainsNode(PlatformRootName))
            {
                DeletePlatformFileManipulationNodes(optionDescription);
            }

            // Passing null or an empty list therefore clears all stored file manipulations.
            if (fileManipulationContainers == null || !fileManipulationContainers.Any())
            {
                return;
            }

            // Containers are grouped by their dependency node data using the custom comparer, so
            // all manipulations sharing the same platform and version end up under one
            // FileManipulations node. Each group runs the duplicate-name checks only within its
            // own node.
            foreach (var groupedManipulations in fileManipulationContainers.GroupBy(
                          container => container.DependencyFileInfo.DependencyNodeDatas,
                          new DependencyNodeDataComparer()))
            {
                IPropertiesNode fileManipulationsNode;
                // Only groups that carry platform data go under PlatformObjects; groups with no
                // dependency data or only non-platform data are written to the plain path. The Any
                // check is implied by the OfType check.
                if (groupedManipulations.Key.Any() && groupedManipulations.Key.OfType<PlatformDependencyNodeData>().Any())
                {
                    // The node name is built from the first platform entry only, so a group
                    // holding several platform entries is stored under the first one's name and
                    // the controller type and version below come from that same entry.
                    var newPlatformNodeName = GetNewPlatformNodeName(groupedManipulations.Key);
                    string platformFileManipulationPath = StringExtensions.PathCombine(newPlatformNodeName, FileManipulationsNodeName);

                    fileManipulationsNode = CreateFileManipulationsNode(
                        optionDescription,
                        platformFileManipulationPath);
                    var platformObjectsNode = optionDescription.PropertiesRoot.GetNode(newPlatformNodeName);
                    // The controller type and version are stored on the platform node itself,
                    // beside its FileManipulations child, so the platform node can be matched
                    // without parsing its name.
                    platformObjectsNode.SetValue(
                        "ControllerType",
                        groupedManipulations.Key
                           .OfType<PlatformDependencyNodeData>().First().ControllerType);
                    platformObjectsNode.SetValue(
                        "ControllerVersion",
                        groupedManipulations.Key
                           .OfType<PlatformDependencyNodeData>().First().Version);
                }
                else
                {
                    fileManipulationsNode = CreateFileManipulationsNode(optionDescription, path);
                }

                SetNewFileManipulationNode(fileManipulationsNode, groupedManipulations.ToList());
            }
        }

        /// <summary>
        /// Creates the additional files node.
        /// </summary>  
        /// <param name="propertiesNode">The parent properties node.</param>  
        /// <returns>Created <see cref="IPropertiesNode" />.</returns>
        private static IPropertiesNode CreateAdditionalFilesNode(IPropertiesNode propertiesNode)
        {
            return propertiesNode.CreateNode(AdditionalFilesNodeName);
        }

        /// <summary>
        /// Creates the file manipulations node.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="rootNode">The root node.</param>
        /// <returns>Created <see cref="IPropertiesNode" />.</returns>
        private static IPropertiesNode CreateFileManipulationsNode(
            INamedDomainModule optionDescription,
            string rootNode)
        {
            return optionDescription.PropertiesRoot.CreateNode(rootNode);
        }

        /// <summary>  
        /// Creates the parameters node.  
        /// </summary>  
        /// <param name="fileManipulationActionNode">The parent properties node.</param>  
        /// <returns>Created <see cref="IPropertiesNode" />.</returns>  
        private static IPropertiesNode CreateParametersNode(IPropertiesNode fileManipulationActionNode)
        {
            return fileManipulationActionNode.CreateNode(ParametersNodeName);
        }

        /// <summary>
        /// Deletes the file manipulation nodes in platform objects.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        private static void DeletePlatformFileManipulationNodes(IOptionDescription optionDescription)
        {
            var platformNode = optionDescription.PropertiesRoot.GetNode(PlatformRootName);
            // Only the FileManipulations child of each platform node is removed; the platform node
            // and its other values, such as controller type and version, stay in place.
            foreach (var optionVersion in platformNode.Nodes)
            {
                var versionKey = optionVersion.DefaultName();
                var platformOptionVersionCombined =
                    StringExtensions.PathCombine(PlatformRootName, versionKey, FileManipulationsNodeName);

                var fileManipulationNode = GetFileManipulationsNode(optionDescription, platformOptionVersionCombined);
                if (fileManipulationNode != null)
                {
                    fileManipulationNode.Remove();
                }
            }
        }

        /// <summary>
        /// Gets the additional files.
        /// </summary>
        /// <param name="fileManipulationActionNode">The file manipulation node.</param>
        /// <returns>
        /// Read <see cref="AdditionalFile" />s.
        /// </returns>
        private static IEnumerable<AdditionalFile> GetAdditionalFiles(IPropertiesNode fileManipulationActionNode)
        {
            var additinalFilesNode = GetAdditionalFilesNode(fileManipulationActionNode);
            if (additinalFilesNode == null)
            {
                yield break;
            }

            foreach (var additionalFileProperty in additinalFilesNode.Properties)
            {
                // The property name is the file name and its value is cast to string, so a
                // non-string value throws here.
                yield return new AdditionalFile(additionalFileProperty.DefaultName(), (string)additionalFileProperty.Value);
            }
        }

        /// <summary>
        /// Gets the additional files node.
        /// </summary>
        /// <param name="propertiesNode">The parent properties node.</param>
        /// <returns>Found <see cref="IPropertiesNode" /> or null.</returns>
        private static IPropertiesNode GetAdditionalFilesNode(IPropertiesNode propertiesNode)
        {
            return propertiesNode.GetNode(AdditionalFilesNodeName);
        }

        /// <summary>  
        /// Gets the file manipulation action.  
        /// </summary>  
        /// <param name="fileManipulation">The file manipulation to which the action should be added</param>  
        /// <param name="fileManipulationActionNode">The file manipulation node.</param>  
        /// <returns>Read <see cref="FileManipulationAction" />.</returns>  
        private static FileManipulationAction GetFileManipulationAction(
            FileManipulation fileManipulation,
            IPropertiesNode fileManipulationActionNode)
        {
            var action = new FileManipulationAction(fileManipulation);

            // ActionType is required: a missing property or a value that is not a member of the
            // enum makes reading throw, since Enum.Parse is used without a fallback.
            string actionType = (string)fileManipulationActionNode.Properties[ActionTypePropertyName].Value;
            action.ActionType = (FileManipulationActionType)Enum.Parse(typeof(FileManipulationActionType), actionType);
            // The action name is the node key itself, matching how actions are written, where the
            // node is created under the action name.
            action.Name = fileManipulationActionNode.DefaultName();
            action.Content = fileManipulationActionNode.GetValue(
                            ContentPropertyName,
                            string.Empty);

            // Read the FileManipulationTool as string to avoid the old instance of Enum to return an error if it is not available within OptionDescriptionProvider
            string fileManipulationToolString = fileManipulationActionNode.GetValue(
                            FileManipulationToolPropertyName,
                            FileManipulationTool.XchgFile.ToString());
            // A missing tool defaults to XchgFile, but a stored name that no longer exists in the
            // enum still makes Enum.Parse throw.
            action.Tool = (FileManipulationTool)Enum.Parse(typeof(FileManipulationTool), fileManipulationToolString);

            var parameters = GetParameters(fileManipulationActionNode);
            action.Parameters.AddRange(parameters);

            var additionalFiles = GetAdditionalFiles(fileManipulationActionNode);
            action.AdditionalFiles.AddRange(additionalFiles);

            return action;
        }

        /// <summary>
        /// Gets the file manipulation actions.
        /// </summary>
        /// <param name="fileManipulationNode">The file manipulation node.</param>
        /// <param name="fileManipulation">The file manipulation to which the action should be added</param>
        /// <returns>Read <see cref="FileManipulationAction" />s.</returns>
        private static IEnumerable<FileManipulationAction> GetFileManipulationActions(
            IPropertiesNode fileManipulationNode,
            FileManipulation fileManipulation)
        {
            foreach (var node in fileManipulationNode.Nodes)
            {
                FileManipulationAction action = GetFileManipulationAction(fileManipulation, node);
                yield return action;
            }
        }

        /// <summary>
        /// Gets the file manipulations node.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="rootNode">The root node.</param>
        /// <returns>Found <see cref="IPropertiesNode" /> or null</returns>
        private static IPropertiesNode GetFileManipulationsNode(
            INamedDomainModule optionDescription,
            string rootNode)
        {
            // A description with no PropertiesRoot is treated as having no manipulations instead
            // of throwing.
            if (optionDescription.PropertiesRoot == null)
            {
                return null;
            }

            return optionDescription.PropertiesRoot.GetNode(rootNode);
        }

        /// <summary>    
        /// Builds the platform node name from the first platform dependency node data.    
        /// </summary>    
        /// <param name="dependencyNodeData">The dependency node data.</param>    
        /// <returns>The platform node name.</returns>    
        private static string GetNewPlatformNodeName(IEnumerable<DependencyNodeData> dependencyNodeData)
        {
            var platformNodeData =
                dependencyNodeData.OfType<PlatformDependencyNodeData>()
                                  .FirstOrDefault();
            // The name is PlatformObjects followed by a backslash and the formatted platform data,
            // which places the node directly under the platform root read by
            // DeletePlatformFileManipulationNodes.
            return "{0}\\{1}".FormatInvariant(
                PlatformRootName,
                DependencyNodeDataFormatter.ToFormattedDependencyNodeDataString(platformNodeData, false));
        }

        /// <summary>  
        /// Gets the parameters of the file manipulation.  
        /// </summary>  
        /// <param name="fileManipulationActionNode">The file manipulation node.</param>  
        /// <returns>Read <see cref="FileManipulationParameter" />s.</returns>  
        private static IEnumerable<FileManipulationParameter> GetParameters(IPropertiesNode fileManipulationActionNode)
        {
            var parametersNode = fileManipulationActionNode.GetNode(ParametersNodeName);
            if (parametersNode == null)
            {
                yield break;
            }

            foreach (var parameterProperty in parametersNode.Properties)
            {
                // Parameter values are passed on untyped, exactly as stored.
                yield return new FileManipulationParameter(parameterProperty.DefaultName(), parameterProperty.Value);
            }
        }

        /// <summary>
        /// Sets the additional files.
        /// </summary>
        /// <param name="fileManipulationActionNode">The file manipulation action node.</param>
        /// <param name="fileManipulationAction">The file manipulation action.</param>
        private static void SetAdditionalFiles(
            IPropertiesNode fileManipulationActionNode,
            FileManipulationAction fileManipulationAction)
        {
            foreach (var additionalFile in fileManipulationAction.AdditionalFiles)
            {
                // CreateAdditionalFilesNode is called for every file; the duplicate check below
                // relies on it handing back the node holding the files already written, otherwise
                // each file would be checked against an empty node.
                var additionalFilesNode = CreateAdditionalFilesNode(fileManipulationActionNode);

                var fileName = additionalFile.Name;

                // File names are compared ignoring case, so two files differing only in case are
                // rejected.
                if (
                    additionalFilesNode.Properties.Any(
                        property => property.DefaultName().Equals(fileName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException(
                        "Additional file with name '{0}' already exists".FormatInvariant(fileName));
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    throw new InvalidOperationException("Name of the file is not set");
                }

                additionalFilesNode.CreateProperty(fileName, additionalFile.Content);
            }
        }

        /// <summary>
        /// Sets the file manipulation action nodes.
        /// </summary>
        /// <param name="fileManipulationNode">The file manipulation node.</param>
        /// <param name="fileManipulation">The file manipulation</param>
        private static void SetFileManipulationActionNode(IPropertiesNode fileManipulationNode, FileManipulation fileManipulation)
        {
            foreach (var fileManipulationAction in fileManipulation.Actions)
            {
                var fileManipulationName = fileManipulationAction.Name;
                // Action names must be unique within one manipulation, ignoring case, since each
                // becomes a child node key.
                if (fileManipulationNode.Nodes.Any(
                    node =>
                    node.DefaultName().Equals(fileManipulationName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException(
                        "File manipulation action with name '{0}' already exists".FormatInvariant(
                        fileManipulationName));
                }

                if (string.IsNullOrEmpty(fileManipulationName))
                {
                    throw new InvalidOperationException("Name of the file manipulation action is not set");
                }

                var fileManipulationActionNode = fileManipulationNode.CreateNode(fileManipulationName);

                // This calls the overload taking an action, which writes the action's own
                // properties, not this method again.
                SetFileManipulationActionNode(fileManipulationActionNode, fileManipulationAction);

                SetParameters(fileManipulationActionNode, fileManipulationAction);

                SetAdditionalFiles(fileManipulationActionNode, fileManipulationAction);
            }
        }

        /// <summary>  
        /// Sets the file manipulation action node.  
        /// </summary>  
        /// <param name="fileManipulationActionNode">The file manipulation action node.</param>  
        /// <param name="fileManipulationAction">The file manipulation action</param>  
        private static void SetFileManipulationActionNode(
            IPropertiesNode fileManipulationActionNode,
            FileManipulationAction fileManipulationAction)
        {
            fileManipulationActionNode.CreateProperty(ActionTypePropertyName, fileManipulationAction.ActionType.ToString());

            fileManipulationActionNode.CreateProperty(ContentPropertyName, fileManipulationAction.Content);

            fileManipulationActionNode.CreateProperty(FileManipulationToolPropertyName, fileManipulationAction.Tool.ToString());
        }

        /// <summary>
        /// Sets the new file manipulation node.
        /// </summary>
        /// <param name="fileManipulationsNode">The file manipulation node to add the new manipulations.</param>
        /// <param name="extendedFileManipulations">The extended file manipulations.</param>
        private static void SetNewFileManipulationNode(
            IPropertiesNode fileManipulationsNode,
            IEnumerable<DependencyFileInfoContainer<FileManipulation>> extendedFileManipulations)
        {
            foreach (var container in extendedFileManipulations)
            {
                var manipulation = container;
                // A stored manipulation is keyed by a fresh GUID node, so its visible name lives
                // in the Name property; this check compares the new name against those stored Name
                // values, ignoring case. A node with no Name property yields null here and the
                // Equals call would throw on it.
                if (fileManipulationsNode.Nodes.Any(node => node.GetValue(NamePropertyName, (string)null).Equals(manipulation.ReferenceClass.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException("File manipulation with name '{0}' already exists".FormatInvariant(manipulation.ReferenceClass.Name));
                }

                // A second check against the node names themselves, so a name that matches an
                // existing node key is also rejected, again ignoring case.
                if (fileManipulationsNode.Nodes.Any(node => node.DefaultName().Equals(manipulation.ReferenceClass.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException("File manipulation with name '{0}' already exists".FormatInvariant(manipulation.ReferenceClass.Name));
                }

                // The duplicate checks run before this empty check, so an empty name that already
                // matches something is reported as a duplicate first.
                if (string.IsNullOrEmpty(manipulation.ReferenceClass.Name))
                {
                    throw new InvalidOperationException("Name of the file manipulation is not set");
                }

                // The node key is a new GUID rather than the manipulation name, so two
                // manipulations never collide on node name and the name can hold characters a node
                // key might not allow. Reading falls back to this key when the Name property is
                // missing.
                var fileManipulationNode = fileManipulationsNode.CreateNode(Guid.NewGuid().ToString());

                fileManipulationNode.CreateProperty(TargetFilePropertyName, manipulation.ReferenceClass.TargetFile);
                fileManipulationNode.CreateProperty(NamePropertyName, manipulation.ReferenceClass.Name);
                fileManipulationNode.CreateProperty(IgnoreFileHistoryOnReinstallPropertyName, manipulation.ReferenceClass.IgnoreFileHistoryOnReinstall);
                fileManipulationNode.CreateProperty(IgnoreFileHistoryOnUpdatePropertyName, manipulation.ReferenceClass.IgnoreFileHistoryOnUpdate);
                fileManipulationNode.CreateProperty(DependingOptionPropertyName, manipulation.ReferenceClass.DependingOption);

                // Actions are written as child nodes under the GUID node; reading treats every
                // child node of a manipulation as an action, so nothing else may be stored as a
                // child node here.
                SetFileManipulationActionNode(fileManipulationNode, manipulation.ReferenceClass);
            }
        }

        /// <summary>  
        /// Sets the parameters of the file manipulation.  
        /// </summary>  
        /// <param name="fileManipulationActionNode">The fileManipulation properties node.</param>  
        /// <param name="fileManipulationAction">The file manipulation action.</param>  
        private static void SetParameters(
            IPropertiesNode fileManipulationActionNode,
            FileManipulationAction fileManipulationAction)
        {
            foreach (var parameter in fileManipulationAction.Parameters)
            {
                // As with additional files, the node is requested per parameter, and the duplicate
                // check depends on it returning the node that already holds earlier parameters.
                var parametersNode = CreateParametersNode(fileManipulationActionNode);

                var parameterName = parameter.Name;

                // Parameter names must be unique ignoring case; values are stored as they are,
                // with no type conversion.
                if (
                    parametersNode.Properties.Any(
                        property => property.DefaultName().Equals(parameterName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException("Parameter with name '{0}' already exists".FormatInvariant(parameterName));
                }

                if (string.IsNullOrEmpty(parameterName))
                {
                    throw new InvalidOperationException("Name of the parameter is not set");
                }

                parametersNode.CreateProperty(parameterName, parameter.Value);
            }
        }
    }
}
