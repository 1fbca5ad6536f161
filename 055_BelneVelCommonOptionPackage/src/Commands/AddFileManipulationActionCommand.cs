namespace BelneVel.Common.OptionPackage.Commands
{
    using System;
    using System.Linq;
    using AtomsServices.ExtensionMethods.DotNet;
    using AtomsServices.Interfaces.FileManipulation;
    using AtomsServices.OptionHandling.DependencyNode.Data;
    using AtomsServices.OptionHandling.FileManipulations;
    using Common.OptionPackage.Contracts;
    using Contracts;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using Properties;

    /// <summary>
    /// Adds a file manipulation action command.
    /// </summary>
    public class AddFileManipulationActionCommand : IAddFileManipulationActionCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="fileManipulation">The file manipulation to which this action is added.</param>
        /// <param name="name">Name of the action.</param>
        /// <param name="fileManipulationTool">The file manipulation tool.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="content">The content of the action.</param>
        /// <param name="condition">The condition of the action.</param>
        /// <param name="isRecursiveSearch">Determines whether the search is recursive.</param>
        /// <param name="oldFile">The value of the old parameter.</param>
        /// <returns>The created file manipulation action.</returns>
        public FileManipulationAction Execute([NotNull] IOptionPackageStore optionPackageStore,
            [NotNull] FileManipulation fileManipulation,
            string name,
            FileManipulationTool fileManipulationTool,
            FileManipulationActionType actionType,
            string content,
            string condition, bool isRecursiveSearch, string oldFile)
        {
            // Checked here as well, before delegating, so the error names this overload's
            // argument.
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            if (fileManipulation == null)
            {
                throw new ArgumentNullException(nameof(fileManipulation));
            }

            // The name, uniqueness check and StoreChanged all happen in the overload below, before
            // the extra settings are applied.
            var action = Execute(optionPackageStore, fileManipulation, name, fileManipulationTool, actionType, content);

            // Null or empty leaves the condition unset rather than setting an empty one.
            if (!string.IsNullOrEmpty(condition))
            {
                action.SetCondition(condition);
            }

            // These are set after StoreChanged has already fired inside the delegated call.
            action.SetOldFile(oldFile);
            action.SetIsRecursiveSearch(isRecursiveSearch);

            return action;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="fileManipulation">The file manipulation to which this action is added.</param>
        /// <param name="name">Name of the action.</param>
        /// <param name="fileManipulationTool">The file manipulation tool.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="content">The content of the action.</param>
        /// <returns>The created file manipulation action.</returns>
        public FileManipulationAction Execute([NotNull] IOptionPackageStore optionPackageStore, [NotNull] FileManipulation fileManipulation, string name, FileManipulationTool fileManipulationTool, FileManipulationActionType actionType, string content)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            if (fileManipulation == null)
            {
                throw new ArgumentNullException(nameof(fileManipulation));
            }

            // An empty name is rejected too, though with ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Names must be unique within one file manipulation, ignoring case: "Copy" and "COPY"
            // clash.
            if (fileManipulation.Actions.Any(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("File manipulation action with name '{0}' already exists.".FormatInvariant(name));
            }

            // The action is built with its owning file manipulation as well as being added to its
            // Actions list.
            var newFileManipulationAction = new FileManipulationAction(fileManipulation)
                                                {
                                                    Name = name,
                                                    Tool = fileManipulationTool,
                                                    ActionType = actionType,
                                                    Content = content
                                                };

            fileManipulation.Actions.Add(newFileManipulationAction);

            // Raised only after the action is in the list, so listeners see it.
            optionPackageStore.StoreChanged();

            return newFileManipulationAction;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="fileManipulation">The file manipulation to which this action is added.</param>
        /// <param name="fileManipulationTool">The file manipulation tool.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="conent">The conent.</param>
        /// <returns>The created file manipulation action.</returns>
        public FileManipulationAction Execute([NotNull] IOptionPackageStore optionPackageStore, [NotNull] FileManipulation fileManipulation, FileManipulationTool fileManipulationTool, FileManipulationActionType actionType, string conent)
        {
            if (optionPackageStore == null)
            {
                throw new ArgumentNullException(nameof(optionPackageStore));
            }

            if (fileManipulation == null)
            {
                throw new ArgumentNullException(nameof(fileManipulation));
            }

            // Picks a default name not yet used by any action of this file manipulation, so the
            // uniqueness check in the delegated call never fails here.
            var uniqueName = fileManipulation.Actions.Select(x => x.Name).GetUniqueName(Resources.NewFileManipulationActionName);

            return Execute(optionPackageStore, fileManipulation, uniqueName, fileManipulationTool, actionType, conent);
        }
    }
}
