using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    ///     Creates connections for a specific connection context.
    /// </summary>
    public interface IConnectionCreator<out T>
      where T : IDomainObjectConnection
    {
        #region Methods

        /// <summary>
        ///     Creates a new connection and configures all involved connection handlers.
        /// </summary>
        /// <param name="source">Root object of the source.</param>
        /// <param name="sink">Root object of the sink.</param>
        /// <param name="id">Id of the created connection. This may be <c>null</c>.</param>
        /// <returns>The created connection.</returns>
        T CreateConnection(
            INamedDomainObject source, INamedDomainObject sink, string id = null);

        #endregion
    }
}
