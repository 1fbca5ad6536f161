namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the state of an option package protection state.
    /// </summary>
    public enum OptionProtectionState
    {
        /// <summary>
        /// Option is not protected.
        /// </summary>
        NotProtected = 0,

        /// <summary>
        /// Option is a build-in option. This option can't be uninstalled.
        /// </summary>
        BuildIn = 1,

        /// <summary>
        /// The option is part of a active project. This option can't be removed until the project will be deleted.
        /// </summary>
        PartOfActiveProject = 2
    }

    /// <summary>
    /// Defines the interface of the option package state checker.
    /// </summary>
    public interface IOptionPackageProtectionChecker
    {
        /// <summary>
        /// Gets the state of the option package protection.
        /// </summary>
        /// <param name="optionName">Option name.</param>
        /// <returns>OptionProtectionState.</returns>
        OptionProtectionState GetOptionProtectionState(string optionName);
    }

}
