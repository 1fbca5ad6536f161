namespace Syritia.Internal.Components
{
    /// <summary>
    /// Saves what was written to the configuration service into the user config file.
    /// </summary>
    public interface ISyritiaConfigurationManagementService
    {
        void SaveUserConfiguration();
    }
}
