namespace BelneVel.RoboTeam.SafetyTreeModel.Interfaces
{
    using Syritia.ObjectStore;

    /// <summary>
    /// Provides an instance of <see cref="ISafetyTree"/> to access the user-setting.
    /// </summary>
    public interface ISafetyTreeProvider
    {
        /// <summary>
        /// Gets or sets <see cref="ObjectStore"/> instance.
        /// </summary>
        IObjectStore ObjectStore { get; set; }

        /// <summary>
        /// Gets the <see cref="ISafetyTree"/> instance from the Object Store.
        /// </summary>
        /// <returns><see cref="ISafetyTree"/> instance.</returns>
        ISafetyTree GetTree();
    }
}
