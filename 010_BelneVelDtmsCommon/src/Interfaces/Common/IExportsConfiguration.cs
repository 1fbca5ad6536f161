namespace BelneVel.Dtms.Common.Interfaces.Common
{
    /// <summary>
    /// Marks a DTM whose configuration is exported to the controller.
    /// </summary>
    public interface IExportsConfiguration
    {
        /// <summary>
        /// Returns the number of configuration files the DTM exports.
        /// </summary>
        int GetNumberOfConfigurationFiles();

        /// <summary>
        /// Gets the name and data of the configuration file with the given index; false when
        /// either could not be had (both are null then).
        /// </summary>
        bool GetConfigurationFile(int number, out string name, out byte[] data);
    }
}
