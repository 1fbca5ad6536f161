using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    /// <summary>
    /// Provides a command to add an dependency version to OptionDescription
    /// </summary>
    public interface IAddDependencyVersionCommand
    {
        /// <summary>
        /// Get or set the option package store OptionDescription to be added.
        /// Property is selected before command is Executed!
        /// </summary>
        IOptionPackageStore OptionPackageStore { get; set; }

        /// <summary>
        /// Get or set the dependency for the version 
        /// </summary>
        IDependencyDescription Dependency { get; set; }

        /// <summary>
        /// Get or set if the dependency is supported
        /// </summary>
        bool IsSupported { get; set; }

        /// <summary>
        /// Get or set the version
        /// </summary>
        string Version { get; set; }

        /// <summary>
        /// Command executer.
        /// </summary>
        /// <returns>Created dependency version</returns>
        IDependencyVersion Execute(IOptionPackageStore optionPackageStore, IDependencyDescription dependency, bool isSupported, string version);
    }
}
