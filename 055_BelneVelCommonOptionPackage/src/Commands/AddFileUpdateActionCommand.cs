using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;


namespace BelneVel.Common.OptionPackage.Commands
{
    /// <summary>
    /// Represents the operation which adds a new file update action to an option package.
    /// </summary>
    public class AddFileUpdateActionCommand : IAddFileUpdateActionCommand
    {
        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="name">The file update's name.</param>
        /// <param name="content">The content.</param>
        /// <returns>The file update action.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// optionPackageStore or name
        /// </exception>
        public DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore, string name, string content)
        {
            // name is rejected when null or empty; content may be null and is stored as given.
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException("optionPackageStore");
            }

            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Check if an action with this name already exists.
            if (optionPackageStore.Current.FileUpdateActionContainers.Any(fu => fu.ReferenceClass.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
            {
                throw new InvalidOperationException("File update action with name '{0}' already exists.".FormatInvariant(name));
            }

            FileManipulationTool tool;
            // ".xml" files, in any case, go to the XML manipulator; every other extension, or
            // none, goes to the data manipulator.
            if (String.Equals(Path.GetExtension(name), ".xml", StringComparison.InvariantCultureIgnoreCase))
            {
                tool = FileManipulationTool.XmlFileManipulator;
            }
            else
            {
                tool = FileManipulationTool.FileDataManipulator;
            }

            var fileUpdateAction = new FileUpdateAction()
            {
                Name = name,
                Content = content,
                Tool = tool
            };

            // Gets a fresh dependency info with no nodes, so the action is not tied to any
            // variant.
            var container = new DependencyFileInfoContainer<FileUpdateAction>(new DependencyFileInfo(), fileUpdateAction);
            optionPackageStore.Current.FileUpdateActionContainers.Add(container);
            optionPackageStore.StoreChanged();

            return container;
        }

        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="dependencyFileInfo">Dependency where to add the file update action</param>
        /// <param name="name">The file update's name.</param>
        /// <param name="content">The content.</param>
        /// <returns>The file update action.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// optionPackageStore or name
        /// </exception>
        public DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore, DependencyFileInfo dependencyFileInfo, string name, string content)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException("optionPackageStore");
            }

            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Here a name may repeat as long as the dependency node sets differ; only the same
            // name with equal nodes is rejected.
            var dependencyNodeDataComparer = new DependencyNodeDataComparer();

            // Check if an action with this name already exists.
            if (optionPackageStore.Current.FileUpdateActionContainers.Any
                (x => x.ReferenceClass.Name.Equals(name, StringComparison.OrdinalIgnoreCase)
                      && dependencyNodeDataComparer.Equals(x.DependencyFileInfo.DependencyNodeDatas, dependencyFileInfo.DependencyNodeDatas)))
            {
                throw new InvalidOperationException("File update action with name '{0}' already exists.".FormatInvariant(name));
            }

            FileManipulationTool tool;
            if (String.Equals(Path.GetExtension(name), ".xml", StringComparison.InvariantCultureIgnoreCase))
            {
                tool = FileManipulationTool.XmlFileManipulator;
            }
            else
            {
                tool = FileManipulationTool.FileDataManipulator;
            }

            var fileUpdateAction = new FileUpdateAction()
            {
                Name = name,
                Content = content,
                Tool = tool
            };

            // Keeps the caller's dependency info, so the action applies only under those nodes.
            var container = new DependencyFileInfoContainer<FileUpdateAction>(dependencyFileInfo, fileUpdateAction);
            optionPackageStore.Current.FileUpdateActionContainers.Add(container);
            optionPackageStore.StoreChanged();

            return container;
        }

        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <returns>The file update action.</returns>
        /// <exception cref="System.ArgumentNullException">optionPackageStore</exception>
        public DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException("optionPackageStore");
            }

            // Existing names are compared without extension, so "NewFileUpdate.upg" counts as
            // "NewFileUpdate" when a unique base name is chosen.
            string name = optionPackageStore.Current.FileUpdateActionContainers
                .Select(x => Path.GetFileNameWithoutExtension(x.ReferenceClass.Name))
                .GetUniqueName(Resources.NewFileUpdateName, true, true, true);

            // Generated actions always get ".upg", so the data manipulator is chosen by the first
            // overload.
            string fileName = String.Format("{0}.upg", name);
            // content is always empty here; the overload's duplicate check still runs on the
            // generated name.
            return Execute(optionPackageStore, fileName, string.Empty);
        }

        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="dependencyNodeData">VariantInfo</param>
        /// <returns>The file update action.</returns>
        /// <exception cref="System.ArgumentNullException">optionPackageStore</exception>
        public DependencyFileInfoContainer<FileUpdateAction> Execute(IOptionPackageStore optionPackageStore, DependencyNodeData dependencyNodeData, string name = null, string content = null)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException("optionPackageStore");
            }

            string fileName;
            // A null or empty name gets a generated ".upg" name; a given name is used as is,
            // extension included.
            if (String.IsNullOrEmpty(name))
            {
                string userName = optionPackageStore.Current.FileUpdateActionContainers
                    .Select(x => Path.GetFileNameWithoutExtension(x.ReferenceClass.Name))
                    .GetUniqueName(Resources.NewFileUpdateName, true, true, true);

                fileName = String.Format("{0}.upg", userName);
            }
            else
            {
                fileName = name;
            }

            var dependencyFileInfo = new DependencyFileInfo();
            dependencyFileInfo.DependencyNodeDatas.Add(dependencyNodeData);
            // The content argument is passed on; null content becomes empty content.
            return Execute(optionPackageStore, dependencyFileInfo, fileName, content ?? string.Empty);
        }

        /// <summary>
        /// Executes the specified option package store.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="name">The name of the update action.</param>
        /// <param name="content">The actual updates.</param>
        /// <param name="targetFile">The target file.</param>
        /// <param name="sourceFiles">The source file.</param>
        /// <returns>
        /// The newly created file update action.
        /// </returns>
        public FileUpdateAction Execute(IOptionPackageStore optionPackageStore, string name, string content, string targetFile, List<string> sourceFiles)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException("optionPackageStore");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(targetFile))
            {
                throw new ArgumentNullException("targetFile");
            }

            // An empty source list is rejected just like null, so every action built here has at
            // least one source file.
            if (sourceFiles == null || !sourceFiles.Any())
            {
                throw new ArgumentNullException("sourceFiles");
            }

            // Check if an action with this name already exists.
            if (optionPackageStore.Current.FileUpdateActionContainers.Any(fu => fu.ReferenceClass.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
            {
                throw new InvalidOperationException("File update action with name '{0}' already exists.".FormatInvariant(name));
            }

            FileManipulationTool tool;
            // The rule is reversed from the other overloads: only ".upg" goes to the data
            // manipulator, and every other extension, ".xml" included, goes to the XML
            // manipulator.
            if (string.Equals(Path.GetExtension(name), ".upg", StringComparison.InvariantCultureIgnoreCase))
            {
                tool = FileManipulationTool.FileDataManipulator;
            }
            else
            {
                tool = FileManipulationTool.XmlFileManipulator;
            }

            var fileUpdateAction = new FileUpdateAction()
            {
                Name = name,
                Content = content,
                TargetFile = targetFile,
                Tool = tool
            };
            // Sources are copied one by one into the action's own collection, so later changes to
            // the caller's list have no effect on it.
            sourceFiles.ForEach(source => fileUpdateAction.SourceFiles.Add(source));

            var container = new DependencyFileInfoContainer<FileUpdateAction>(new DependencyFileInfo(), fileUpdateAction);
            optionPackageStore.Current.FileUpdateActionContainers.Add(container);
            optionPackageStore.StoreChanged();

            // Returns the action, not the container; the container is still added to the store
            // with an empty dependency info.
            return fileUpdateAction;
        }
    }
}
