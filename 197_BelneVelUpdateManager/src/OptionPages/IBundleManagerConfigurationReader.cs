namespace BelneVel.UpdateManager.OptionPages
{
    /// <summary>
    /// Interface for option pages providing methods to read and initialize the configuration parameters which are needed by the managers.
    /// </summary>
    public interface IBundleManagerConfigurationReader
    {
        /// <summary>
        /// Reads or initializes all bundle manager configuration parameters and updates the view.
        /// </summary>
        void ReadOrInitializeBundleManagerConfiguration();
    }
}
