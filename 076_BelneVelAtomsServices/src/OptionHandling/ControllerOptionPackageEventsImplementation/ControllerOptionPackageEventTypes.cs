namespace BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation
{
    /// <summary>
    /// The event types of controller option packages.
    /// </summary>
    public enum ControllerOptionPackageEventTypes
    {
        /// <summary>
        /// An option is being added.
        /// </summary>
        AddingOption = 0,

        /// <summary>
        /// An option was added.
        /// </summary>
        OptionAdded = 1,

        /// <summary>
        /// An option is being removed.
        /// </summary>
        RemovingOption = 2,

        /// <summary>
        /// An option was removed.
        /// </summary>
        OptionRemoved = 3,

        /// <summary>
        /// An option package was created.
        /// </summary>
        OptionPackageCreated = 4,

        /// <summary>
        /// An option package was deleted.
        /// </summary>
        OptionPackageDeleted = 5,

        // The names the safety option provider (086) reads for the same events.
        Installed = OptionAdded,

        Removed = OptionRemoved
    }
}
