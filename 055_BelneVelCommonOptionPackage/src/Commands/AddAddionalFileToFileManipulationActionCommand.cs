namespace BelneVel.Common.OptionPackage.Commands
{
    using System;
    using System.Linq;
    using AtomsServices.ExtensionMethods.DotNet;
    using AtomsServices.Interfaces.FileManipulation;
    using Common.OptionPackage.Contracts;
    using Contracts;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using Properties;

    /// <summary>
    /// Adds an additional file to the file manipulation action command.
    /// </summary>
    public class AddAddionalFileToFileManipulationActionCommand : IAddAdditionalFileToFileManipulationActionCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="fileManipulationAction">The file manipulation action to which the additional file is added.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileContent">Content of the file.</param>
        /// <returns>The added additional file.</returns>
        public AdditionalFile Execute([NotNull] IOptionPackageStore optionPackageStore, [NotNull] FileManipulationAction fileManipulationAction, string fileName, string fileContent)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            if (fileManipulationAction == null)
            {
                throw new ArgumentNullException(nameof(fileManipulationAction));
            }

            // Null or empty asks for a generated name that no existing additional file of this
            // action uses.
            if (string.IsNullOrEmpty(fileName))
            {
                // Generate an unique default file name.
                fileName = fileManipulationAction.AdditionalFiles.Select(x => x.Name).GetUniqueName(Resources.NewAdditionalFileName);
            }

            // Names must be unique within the action, ignoring case; a generated name never
            // clashes here.
            if (fileManipulationAction.AdditionalFiles.Any(x => x.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("Additional file with name '{0}' already exists.".FormatInvariant(fileName));
            }

            // A file may not share the action's own name, ignoring case.
            if (fileManipulationAction.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Additional file name '{0}' is identical with file manipulation action name.".FormatInvariant(fileName));
            }

            var additionalFile = new AdditionalFile(fileName, fileContent);

            fileManipulationAction.AdditionalFiles.Add(additionalFile);

            // Raised only after the file has been added, so listeners see it.
            optionPackageStore.StoreChanged();

            return additionalFile;
        }
    }
}
