namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper
{
    /// <summary>
    /// The parts of a dependency.
    /// </summary>
    public enum DependencyParts
    {
        /// <summary>
        /// The controller type.
        /// </summary>
        ControllerType = 0,

        /// <summary>
        /// The controller version.
        /// </summary>
        ControllerVersion = 1,

        /// <summary>
        /// The option identifier.
        /// </summary>
        OptionIdentifier = 2
    }
}
