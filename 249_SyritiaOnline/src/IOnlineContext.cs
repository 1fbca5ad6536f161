using System;

namespace Syritia.Online
{
    /// <summary>
    /// The connection state of an editor; its online services are got through GetService.
    /// </summary>
    public interface IOnlineContext : IServiceProvider
    {
        string AssemblyName { get; }

        /// <summary>
        /// Prefix of the item ids of the shown instance, ending with a dot.
        /// </summary>
        string InstancePathPrefix { get; }

        bool IsOnline { get; }

        event EventHandler InstancePathPrefixChanged;

        event EventHandler IsOnlineChanged;
    }
}
