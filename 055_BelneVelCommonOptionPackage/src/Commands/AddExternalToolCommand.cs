/*
 * Adds a new external tool to the current option package. It creates a uniquely named folder under
 * the Controller subfolder of the external tools directory and registers matching metadata with
 * one Before and one After execution. It then signals the store change and returns the new folder.
 */
using System.Linq;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;


namespace BelneVel.Common.OptionPackage.Commands
{
    /// <summary>
    /// Represents the operation which adds a new external tool to a package.
    /// </summary>
    public class AddExternalToolCommand : IAddExternalToolCommand
    {
        /// <summary>
        /// Executes the command with the given arguments.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <returns>The created file directory.</returns>
        public IOptionPackageDirectory Execute(IOptionPackageStore optionPackageStore)
        {
            // Every tool added here gets its own folder beneath this Controller subfolder.
            var rootDirectory = optionPackageStore.Current.ExternalToolsDirectory.CreateSubDirectory("Controller");
            // Picks a name based on Resources.NewExternalTool that no existing folder under
            // Controller already uses.
            var uniqueName = rootDirectory
                .Directories
                .Select(x => x.Name)
                .GetUniqueName(Resources.NewExternalTool, false, true, false);

            var extrernalToolDirectory = rootDirectory.CreateSubDirectory(uniqueName);
            // The metadata name is read from the created directory so that it matches the folder,
            // and each new tool starts with a Before and an After execution, both at Normal time.
            var externalToolMetaData = new ExternalToolMetaData
            {
                Name = extrernalToolDirectory.Name,
                ExternalToolExecutions =
                {
                    new ControllerExternalToolExecutionMetaData { Type = ExternalToolExecutionType.Before, ExecutionTime = ExternalToolExecutionTime.Normal },
                    new ControllerExternalToolExecutionMetaData { Type = ExternalToolExecutionType.After, ExecutionTime = ExternalToolExecutionTime.Normal }
                }
            };

            optionPackageStore.Current.ExternalTools.Add(externalToolMetaData);
            // Raised only after the tool is in the list, so handlers can already see it.
            optionPackageStore.StoreChanged();

            return extrernalToolDirectory;
        }
    }
}
