using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
	/// <summary>
	/// Provides methods to access the file manipulation executions stored in PropertyRoot of device controller
	/// </summary>
	internal static class FileManipulationExecutionAccessor
    {
        /// <summary>
        /// Node and property names form the stored layout; renaming them orphans data already
        /// written to controllers.
        /// </summary>
        private const string FileManipulationExecutionsNodeName = "FileManipulationExecutions";

        private const string FileManipulationNamePropertyName = "FileManipulationName";

        private const string ExecutedFilesPropertyName = "ExecutedFiles";

        /// <summary>
        /// Reads all file manipulation executions from file for the given option and optional file manipulations
        /// </summary>
        /// <param name="deviceController">device which stores properties to file manipulation executions</param>
        /// <param name="optionDescription">option description of optional functionality</param>
        /// <param name="fileManipulations">file manipulations</param>
        /// <returns>a enumerable of file manipulation executions</returns>
        [NotNull]
        internal static IEnumerable<FileManipulationExecution> GetFileManipulationExecutions(
            [NotNull] IDeviceController deviceController, 
            [NotNull] IOptionDescription optionDescription, 
            IEnumerable<FileManipulation> fileManipulations)
        {
            if (deviceController == null)
                throw new ArgumentNullException("deviceController");
            if (optionDescription == null)
                throw new ArgumentNullException("optionDescription");

            // A null option node means nothing was recorded, and every manipulation is then
            // yielded with no executed files.
            var fileManipulationExecutionsOptionNode = GetFileManipulationExecutionsOptionNode(deviceController, optionDescription);

            // The body is an iterator, so the node is read when enumeration starts; null
            // fileManipulations throws only at that point.
            foreach (var fileManipulation in fileManipulations)
            {
                IEnumerable<string> executedFiles = Enumerable.Empty<string>();

                // Get node for file manipulation
                if (fileManipulationExecutionsOptionNode != null && fileManipulationExecutionsOptionNode.Nodes != null)
                {
                    // replace every backslash with the special replace character '|' because
                    // it's not allowed to pass backslash to function ObjectStoreUtilities.GetNodeByName() (ASDOC)
                    var nodeName = fileManipulation.TargetFile.Replace('\\', '|');

                    // Nodes are matched by target file path, ignoring case, with '|' in place of
                    // backslashes, the same form the write path uses.
                    var fileManipulationNode =
                        fileManipulationExecutionsOptionNode.Nodes.FirstOrDefault(
                            node => node.ToString().Equals(nodeName, StringComparison.InvariantCultureIgnoreCase));

                    // Get executed files
                    if (fileManipulationNode != null)
                        if (fileManipulationNode.ContainsProperty(ExecutedFilesPropertyName))
                            executedFiles = XmlObjectToStringSerializer.DeserializeToObject<List<string>>(fileManipulationNode.Properties[ExecutedFilesPropertyName].Value.ToString());
                }
                else
                {
                    // No stored data for the option yields an empty execution for each
                    // manipulation, so callers always get one entry per manipulation.
                    yield return new FileManipulationExecution(fileManipulation, Enumerable.Empty<string>());
                    continue;
                }

                yield return new FileManipulationExecution(fileManipulation, executedFiles);
            }
        }

        /// <summary>
        /// Writes all file manipulation executions for the given option 
        /// </summary>
        /// <param name="fileManipulationExecutions">file manipulation executions</param>
        /// <param name="optionDescription">option description of optional functionality</param>
        /// <param name="deviceController">device which stores properties to file manipulation executions</param>
        internal static void SetFileManipulationExecutions(
            [CanBeNull]IEnumerable<FileManipulationExecution> fileManipulationExecutions, 
            [NotNull] IOptionDescription optionDescription, 
            [NotNull] IDeviceController deviceController)
        {
            // A null collection deletes the stored data for the option instead of writing an empty
            // node.
            if (fileManipulationExecutions == null)
            {
                RemoveFileManipulationExecutionsOptionNode(deviceController, optionDescription);
                return;
            }


            if (optionDescription == null)
                throw new ArgumentNullException("optionDescription");
            if (deviceController == null)
                throw new ArgumentNullException("deviceController");

            // The option node is rebuilt from scratch, so old entries that are not in the new
            // collection are discarded.
            var fileManipulationExecutionsOptionNode = RemoveAndCreateFileManipulationExecutionsOptionNode(deviceController, optionDescription);

            if (fileManipulationExecutionsOptionNode == null)
                throw new InvalidOperationException("File manipulation executions option node for option '{0}' could not be created on controller '{1}'".FormatInvariant(optionDescription.Identifier, deviceController.Name));
                
            // Executions without a manipulation are skipped silently rather than rejected.
            foreach (var fileManipulationExecution in fileManipulationExecutions.Where(execution => execution.FileManipulation != null))
            {
                // Duplicate manipulation names, compared without regard to case, are rejected; a
                // node with no name property would make Equals throw.
                if (fileManipulationExecutionsOptionNode.Nodes.Any(node =>
                    node.GetValue<string>(FileManipulationNamePropertyName).Equals(fileManipulationExecution.FileManipulation.Name,
                    StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException("File manipulation execution for file manipulation '{0}' already exists".FormatInvariant(
                        fileManipulationExecution.FileManipulation.Name));
                }

                // This also rejects a manipulation whose name matches a node's default name. By
                // then the option node has already been replaced, so a throw leaves it partly
                // written.
                if (fileManipulationExecutionsOptionNode.Nodes.Any(node =>
                    node.DefaultName().Equals(fileManipulationExecution.FileManipulation.Name,
                    StringComparison.InvariantCultureIgnoreCase)))
                {
                    throw new InvalidOperationException("File manipulation execution for file manipulation '{0}' already exists".FormatInvariant(
                        fileManipulationExecution.FileManipulation.Name));
                }
                
                // The duplicate checks above have already used the name, so an empty name is
                // rejected only after them.
                if (string.IsNullOrEmpty(fileManipulationExecution.FileManipulation.Name))
                {
                    throw new InvalidOperationException(
                        "Name of the file manipulation is not set for the file manipulation execution ");
                }

                // replace every backslash with the special replace character '|' because
                // it's not allowed to pass backslash to function ObjectStoreUtilities.GetNodeByName() (ASDOC)
                var executedFileNodeName = fileManipulationExecution.FileManipulation.TargetFile.Replace('\\', '|');

                // Two executions with the same target file both get a node with the same name, and
                // the read path returns the first match.
                var executedFileNode = fileManipulationExecutionsOptionNode.CreateNode(executedFileNodeName);
                executedFileNode.CreateProperty(FileManipulationNamePropertyName, fileManipulationExecution.FileManipulation.Name);
                // Executed files are stored as an XML-serialized string, which the read path
                // deserializes back into a list of strings.
                executedFileNode.CreateProperty(ExecutedFilesPropertyName, XmlObjectToStringSerializer.SerializeObject(fileManipulationExecution.ExecutedFiles));
            }
                        
        }

        /// <summary>
        /// Return a node which stores all properties related to file manipulation executions for a deployment
        /// </summary>
        /// <remarks>
        /// DeploymentController
        ///     /FileManipulationExecutions
        ///         /OptionIdentifier
        ///             /FilePath
        ///                 string FileManipulationName
        ///                 string List<string> ExecutedFiles
        /// </remarks>
        /// <param name="deviceController">device which stores properties related to the file manipulation executions</param>
        /// <returns>a node which stores all properties related to file manipulation executions for a deployment</returns>
        [CanBeNull]
        private static IPropertiesNode GetDeviceControllerFileManipulationExecutionsNode([NotNull] IDeviceController deviceController)
        {
            // propertiesRoot not yet created
            if (deviceController.PropertiesRoot == null)
                return null;

            // node for FileManipulationExecutions does not yet exist
            if (!deviceController.PropertiesRoot.ContainsNode(FileManipulationExecutionsNodeName))
                return null;

            // Accessed only after ContainsNode succeeds, so GetNode is not called for a missing
            // node.
            return deviceController.PropertiesRoot.GetNode(FileManipulationExecutionsNodeName);
        }

        /// <summary>
        /// Return a node which stores all properties related to file manipulation executions for a deployment for a specific option
        /// </summary>
        /// <remarks>
        /// DeploymentController
        ///     /FileManipulationExecutions
        ///         /OptionIdentifier
        ///             /FilePath
        ///                 string FileManipulationName
        ///                 string List<string> ExecutedFiles
        /// </remarks>
        /// <param name="deviceControllerFileManipulationExecutionsNode">node which stores properties related to the file manipulation executions</param>
        /// <param name="optionDescription">option description of optional functionality</param>
        /// <returns>
        /// a node which stores all properties related to file manipulation executions for a deployment for a specific option 
        /// or null if node not exists
        /// </returns>
        [CanBeNull]
        private static IPropertiesNode GetOptionNode([CanBeNull] IPropertiesNode deviceControllerFileManipulationExecutionsNode, [CanBeNull] IOptionDescription optionDescription)
        {
            if (deviceControllerFileManipulationExecutionsNode == null)
                return null;

            if (optionDescription == null)
                return null;

            // node for option does not yet exist
            if (!deviceControllerFileManipulationExecutionsNode.ContainsNode(optionDescription.Identifier))
                return null;

            // Option nodes are keyed by the option identifier, which must stay stable to find
            // earlier records.
            return deviceControllerFileManipulationExecutionsNode.GetNode(optionDescription.Identifier);
        }

        /// <summary>
        /// Return a node which stores all properties related to file manipulation executions for a deployment for a specific option
        /// </summary>
        /// <remarks>
        /// DeploymentController
        ///     /FileManipulationExecutions
        ///         /OptionIdentifier
        ///             /FilePath
        ///                 string FileManipulationName
        ///                 string List<string> ExecutedFiles
        /// </remarks>
        /// <param name="deviceController">device which stores properties related to the file manipulation executions</param>
        /// <param name="optionDescription">option description of optional functionality</param>
        /// <returns>
        /// a node which stores all properties related to file manipulation executions for a deployment for a specific option 
        /// or null if node not exists
        /// </returns>
        [CanBeNull]
        private static IPropertiesNode GetFileManipulationExecutionsOptionNode([NotNull] IDeviceController deviceController, [NotNull] IOptionDescription optionDescription)
        {
            var fileManipulationExecutionsOptionRoot = GetDeviceControllerFileManipulationExecutionsNode(deviceController);

            if (fileManipulationExecutionsOptionRoot == null)
                return null;

            // Returns null when either the root or the option node is missing, and both cases mean
            // nothing is recorded.
            return GetOptionNode(fileManipulationExecutionsOptionRoot, optionDescription);
        }

        /// <summary>
        /// Removes all properties related to file manipulation executions for a deployment for a specific option
        /// </summary>
        /// <remarks>
        /// DeploymentController
        ///     /FileManipulationExecutions
        ///         /OptionIdentifier
        ///             /FilePath
        ///                 string FileManipulationName
        ///                 string List<string> ExecutedFiles
        /// </remarks>
        /// <param name="deviceController">device which stores properties related to the file manipulation executions</param>
        /// <param name="optionDescription">option description of optional functionality</param>
        private static void RemoveFileManipulationExecutionsOptionNode([NotNull] IDeviceController deviceController, [NotNull] IOptionDescription optionDescription)
        {
            var optionNode = GetFileManipulationExecutionsOptionNode(deviceController, optionDescription);

            if(optionNode!=null)
                optionNode.Remove();
        }

        /// <summary>
        /// Removes and creates node which stores all properties related to file manipulation executions for a deployment for a specific option
        /// </summary>
        /// <remarks>
        /// DeploymentController
        ///     /FileManipulationExecutions
        ///         /OptionIdentifier
        ///             /FilePath
        ///                 string FileManipulationName
        ///                 string List<string> ExecutedFiles
        /// </remarks>
        /// <param name="deviceController">device which stores properties related to the file manipulation executions</param>
        /// <param name="optionDescription">option description of optional functionality</param>
        /// <returns>
        /// a node which stores all properties related to file manipulation executions 
        /// or null if node could not be created
        /// </returns>
        [CanBeNull]
        private static IPropertiesNode RemoveAndCreateFileManipulationExecutionsOptionNode([NotNull] IDeviceController deviceController, [NotNull] IOptionDescription optionDescription)
        {
            // Removing first prevents a second option node with the same identifier from being
            // created next to the old one.
            RemoveFileManipulationExecutionsOptionNode(deviceController, optionDescription);
            return CreateFileManipulationExecutionsOptionNode(deviceController, optionDescription);
        }

        /// <summary>
        /// Creates a node which stores all properties related to file manipulation executions for a deployment for a specific option
        /// </summary>
        /// <remarks>
        /// DeploymentController
        ///     /FileManipulationExecutions
        ///         /OptionIdentifier
        ///             /FilePath
        ///                 string FileManipulationName
        ///                 string List<string> ExecutedFiles
        /// </remarks>
        /// <param name="deviceController">device which stores properties related to the file manipulation executions</param>
        /// <param name="optionDescription">option description of optional functionality</param>
        /// <returns>
        /// a node which stores all properties related to file manipulation executions 
        /// or null if node could not be created
        /// </returns>
        [CanBeNull]
        private static IPropertiesNode CreateFileManipulationExecutionsOptionNode( [NotNull] IDeviceController deviceController, [NotNull] IOptionDescription optionDescription)
        {
            var deploymentFileManipulationExecutionsNode = GetDeviceControllerFileManipulationExecutionsNode(deviceController);

            // The shared root is created on demand; a null PropertiesRoot makes this throw rather
            // than return null.
            if (deploymentFileManipulationExecutionsNode == null)
                deploymentFileManipulationExecutionsNode = deviceController.PropertiesRoot.CreateNode(FileManipulationExecutionsNodeName);

            if (deploymentFileManipulationExecutionsNode == null)
                return null;

            // Creates only the option level; per-file nodes are added by
            // SetFileManipulationExecutions.
            return deploymentFileManipulationExecutionsNode.CreateNode(optionDescription.Identifier);
        }
    }
}
