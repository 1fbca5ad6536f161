namespace BelneVel.RoboTeam.Interfaces
{
    /// <summary>
    /// Defines the interface for a KNetConfig object.
    /// </summary>
    public interface IKNetConfigModel
    {
        /// <summary>
        /// Get the Shared Memory VxWin Address from external address.
        /// </summary>
        /// <returns>The Shared Memory VxWin Address from external address.</returns>
        string GetSharedMemoryVxWinAddress();

        /// <summary>
        /// Get the Shared Memory Windows Address from external address.
        /// </summary>
        /// <returns>The Shared Memory Windows Address from external address.</returns>
        string GetSharedMemoryWindowsAddress();
    }
}
