namespace BelneVel.FieldbusMerge.ModelConnections
{
    using System.Drawing;

    using PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    ///     Provides definitions for source and target device names and langText information above source and target.resources.
    /// </summary>
    /// <typeparam name="T">where T is type of ISignal</typeparam>
    public interface ISignalResourceProvider<T> where T : ISignal
    {
        /// <summary>
        ///     Gets the signal resources merger.
        /// </summary>
        ISignalResourcesMerger<T> SignalResourcesMerger { get; }

        /// <summary>
        ///     Gets the icons assigned to the given signal
        /// </summary>
        /// <param name="signal">The signal</param>
        /// <returns>Device icon</returns>
        Icon GetSignalDeviceIcon(T signal);

        /// <summary>
        ///     Gets the name of the source/target/device
        /// </summary>
        /// <param name="signal">The signal</param>
        /// <returns>The source/target device name</returns>
        string GetSignalDeviceName(T signal);

        /// <summary>
        ///     Gets the resources based on the key
        /// </summary>
        /// <param name="resKey">The resource key</param>
        /// <returns>The resource language text if found else null</returns>
        string GetString(string resKey);
    }
}
