namespace BelneVel.RoboTeam.Interfaces
{
    /// <summary>
    /// Define an interface for a file model factory.
    /// </summary>
    public interface IFileModelFactory
    {
        /// <summary>
        /// Get the file model of the given type for a controller.
        /// </summary>
        /// <typeparam name="T">The file model type.</typeparam>
        /// <param name="controller">The controller.</param>
        /// <returns>The file model.</returns>
        T GetFileModel<T>(Atoms.Device.IDeviceController controller);

        /// <summary>
        /// Get KNet Instance.
        /// </summary>
        /// <returns>The KNet Instance.</returns>
        IKnetModel GetKNet();

        /// <summary>
        /// Get the KNetConfig Instance.
        /// </summary>
        /// <returns>The KNetConfig Instance.</returns>
        IKNetConfigModel GetKNetConfig();
    }
}
