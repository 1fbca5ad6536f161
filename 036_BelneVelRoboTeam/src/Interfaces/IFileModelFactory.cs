namespace BelneVel.RoboTeam.Interfaces
{
    /// <summary>
    /// Define an interface for a file model factory.
    /// </summary>
    public interface IFileModelFactory
    {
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
