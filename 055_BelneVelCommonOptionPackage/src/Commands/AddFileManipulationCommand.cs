namespace BelneVel.Common.OptionPackage.Commands
{
    using System;
    using System.Linq;
    using AtomsServices.ExtensionMethods.DotNet;
    using AtomsServices.Interfaces.FileManipulation;
    using AtomsServices.OptionHandling.DependencyNode;
    using AtomsServices.OptionHandling.DependencyNode.Data;
    using Common.OptionPackage.Contracts;
    using Contracts;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using Properties;

    /// <summary>
    /// Adds a file manipulation command.
    /// </summary>
    public class AddFileManipulationCommand : IAddFileManipulationCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="dependencyNodeData">The target file and dependency node data.</param>
        /// <returns>The file manipulation container that was uses to create.</returns>
        public DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore, DependencyNodeData dependencyNodeData)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            // Default name chosen not to clash with any existing file manipulation name in the
            // current option.
            var newName = optionPackageStore.Current.FileManipulationContainers.Select(x => x.ReferenceClass.Name)
                .GetUniqueName(Resources.NewFileManipulationName);
            var dependencyFileInfo = new DependencyFileInfo();
            dependencyFileInfo.DependencyNodeDatas.Add(dependencyNodeData);
            // Target file starts empty; the new info holds only the given node data.
            return Execute(optionPackageStore, string.Empty, dependencyFileInfo, newName);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="targetFile">The target file.</param>
        /// <param name="dependencyFileInfo">The dependency file info.</param>
        /// <param name="name">Name of the file manipulation.</param>
        /// <returns>The file manipulation container that was used to create.</returns>
        public DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore, string targetFile, DependencyFileInfo dependencyFileInfo, string name = null)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            // Every path needs a name; the other overloads always supply a generated one.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            var dependencyNodeDataComparer = new DependencyNodeDataComparer();

            var optionInfo = optionPackageStore.Current;
            // Only a match on both name (ignoring case) and dependency node data is a duplicate,
            // so the same name is allowed under different node data.
            if (optionInfo.FileManipulationContainers.Any(
                x =>
                x.ReferenceClass.Name.Equals(name, StringComparison.OrdinalIgnoreCase) &&
                dependencyNodeDataComparer.Equals(x.DependencyFileInfo.DependencyNodeDatas, dependencyFileInfo.DependencyNodeDatas)))
            {
                throw new InvalidOperationException("File manipulation with name '{0}' already exists.".FormatInvariant(name));
            }

            var newFileManipulation = new FileManipulation()
                                          {
                                              Name = name,
                                              TargetFile = targetFile
                                          };

            var newContainer = new DependencyFileInfoContainer<FileManipulation>(
                 dependencyFileInfo,
                 newFileManipulation);

            // Added to the current option's containers; StoreChanged follows so listeners see it.
            optionInfo.FileManipulationContainers.Add(newContainer);

            optionPackageStore.StoreChanged();

            return newContainer;
        }


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <returns>The container that was uses to create.</returns>
        public DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            var newName = optionPackageStore.Current.FileManipulationContainers.Select(x => x.ReferenceClass.Name)
                .GetUniqueName(Resources.NewFileManipulationName);

            // Uses a fresh, empty dependency file info and an empty target file.
            return Execute(optionPackageStore, string.Empty, new DependencyFileInfo(), newName);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="dependencyFileInfo">Thedependency file info.</param>
        /// <returns>The container that was uses to create.</returns>
        public DependencyFileInfoContainer<FileManipulation> Execute(IOptionPackageStore optionPackageStore, DependencyFileInfo dependencyFileInfo)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            var newName = optionPackageStore.Current.FileManipulationContainers.Select(x => x.ReferenceClass.Name)
                .GetUniqueName(Resources.NewFileManipulationName);

            // Only the name is generated; the given dependency file info is used as it is.
            return Execute(optionPackageStore, string.Empty, dependencyFileInfo, newName);
        }
    }
}
