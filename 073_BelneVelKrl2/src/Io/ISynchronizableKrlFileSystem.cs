namespace BelneVel.Krl2.Io
{
    /// <summary>
    /// A file system that keeps checksums of the last synchronization.
    /// </summary>
    public interface ISynchronizableKrlFileSystem
    {
        /// <summary>
        /// Checksums are kept per identifier and path pair.
        /// </summary>
        string GetLastSyncChecksum(string identifier, string path);

        void SetLastSyncChecksum(string identifier, string path, string checksum);
    }
}
