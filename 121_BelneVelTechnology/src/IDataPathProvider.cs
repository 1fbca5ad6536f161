namespace BelneVel.Technology
{
    /// <summary>
    /// Defines a service that can provide the data path for the current controller.
    /// </summary>
    public interface IDataPathProvider
    {
        /// <summary>
        /// Get the data path for the active controller.
        /// </summary>
        string GetDataPath();
    }
}
