using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    /// <summary>
    /// Provides a command to add an option dependency to OptionDescription
    /// </summary>
    public interface IAddDependencyCommand
    {
        /// <summary>
        /// Option dependency to be added, is selected before command is Executed
        /// </summary>
        string DependencyName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the dependency type to be created
        /// </summary>
        DependencyType DependencyType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if the dependency shall be manageable in WOV. The dependency is ignored, if true! 
        /// </summary>
        bool IgnoreDependencyInWoVOptionManagement { get; set; }

        /// <summary>
        /// Gets/Sets the option package store whose OptionDescription gets the dependency; is selected before command is Executed.
        /// </summary>
        IOptionPackageStore OptionPackageStore { get; set; }

        /// <summary>
        /// Property if the OptionpackageStore.StoreChanged event should fire or not.
        /// Default value is true so that the tree node gets updated.
        /// </summary>
        bool FireStoreChangedEvent { get; set; }

        /// <summary>
        /// Command executer when option name is known
        /// </summary>
        /// <param name="optionPackageStore"></param>
        /// <param name="dependencyName">Dependency to be added</param>
        /// <param name="dependencyType">The type of the dependency</param>
        /// <param name="ignoreDependencyInWoVOptionManagement">Flag if dependency is to be managed in WOV</param>
        /// <returns>created dependency</returns>
        IDependencyDescription Execute( IOptionPackageStore optionPackageStore, string dependencyName, DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement );

        /// <summary>
        /// Command executer when option name should be created automatically
        /// </summary>
        /// <param name="optionPackageStore"></param>
        /// <param name="dependencyType">The type of the dependency</param>
        /// <param name="ignoreDependencyInWoVOptionManagement">Flag if dependency is to be managed in WOV</param>
        /// <returns>created dependency</returns>
        IDependencyDescription Execute(IOptionPackageStore optionPackageStore, DependencyType dependencyType, bool ignoreDependencyInWoVOptionManagement);
    }
}
