using System.Collections.ObjectModel;

namespace LanviTix.Programming.Online.Connection.VRC
{
    /// <summary>
    /// Provides methods for managing instances.
    /// </summary>
    public interface IVrcManagerWrapper : System.IDisposable
    {
        /// <summary>
        /// Gets the host this manager was obtained for; it stays fixed for the manager's lifetime.
        /// </summary>
        string HostName { get; }

        /// <summary>Gets the software versions.</summary>
        ReadOnlyCollection<string> SoftwareVersions { get; }

        /// <summary>
        /// Creates a new instance with the given software version.
        /// </summary>
        /// <param name="softwareVersion">
        /// The software version of the new instance.
        /// </param>
        /// <param name="hostName">
        /// The host name.
        /// </param>
        /// <returns>
        /// The new instance.
        /// </returns>
        IVrcInstanceWrapper CreateInstance( string softwareVersion, string hostName );

        /// <summary>Gets the instance with he provided instance index.</summary>
        IVrcInstanceWrapper GetInstanceFromList( int instanceIndex );

        /// <summary>
        /// Gets the index of an instance of the given name.
        /// </summary>
        /// <param name="instanceName">
        /// Name of the instance.
        /// </param>
        /// <returns>The index of the instance.</returns>
        int GetInstanceIndex( string instanceName );
    }
}
