using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;


namespace BelneVel.Common.OptionPackage.Commands
{
    /// <summary>
    /// Represents the operation which adds a new external tool execution to a package.
    /// </summary>
    public class AddExternalToolExecutionCommand : IAddExternalToolExecutionCommand
    {
        /// <summary>
        /// Executes the command with the given arguments.
        /// </summary>
        /// <param name="optionPackageStore">The option package store.</param>
        /// <param name="externalTool">The external tool to execute.</param>
        /// <returns>The created external tool execution.</returns>
        public BaseExternalToolExecutionMetaData Execute(IOptionPackageStore optionPackageStore, ExternalToolMetaData externalTool)
        {
            // A new execution defaults to Before at normal time; the caller adjusts it afterwards.
            var externalToolExecutionMetaData = new ControllerExternalToolExecutionMetaData()
            {
                Type = ExternalToolExecutionType.Before,
                ExecutionTime = ExternalToolExecutionTime.Normal
            };

            externalTool.ExternalToolExecutions.Add(externalToolExecutionMetaData);
            // The execution is added to the given tool directly, so the tool must already belong
            // to the current package for the change to be persisted.
            optionPackageStore.StoreChanged();

            return externalToolExecutionMetaData;
        }
    }
}
