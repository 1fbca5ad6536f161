namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode
{
    using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

    /// <summary>
    ///     Provides methods to filter signals corresponding to a specified signal list.
    /// </summary>
    /// <typeparam name="T">where T is type of ISignal</typeparam>
    public interface IConnectionFilterService<T> where T : ISignal
    {
        /// <summary>
        ///     Returns a value indicating whether the signal is scoped to the signal list of the source/target.
        /// </summary>
        /// <param name="signal">The signal to filter.</param>
        /// <param name="sourceConnections">if set to <c>true</c> [signal connections are of the source].</param>
        /// <returns>
        ///     <c>true</c> if [signal connectionlist contains] [the specified signal]; otherwise, <c>false</c>.
        /// </returns>
        bool FilterConnectionSignal(T signal, bool sourceConnections);
    }
}
