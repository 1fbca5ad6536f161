/*
 * Declares a command that, for a store and an external tool's metadata, returns base-typed
 * execution metadata.
 */
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    public interface IAddExternalToolExecutionCommand
    {
        BaseExternalToolExecutionMetaData Execute(IOptionPackageStore optionPackageStore, ExternalToolMetaData externalTool);
    }
}
