namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The catalog build action.
    /// </summary>
    public interface IBuildAction
    {
        /// <summary>
        ///     Gets the parameter.
        /// </summary>
        /// <value>
        ///     The parameter.
        /// </value>
        ActionParameter Parameter { get; }

        /// <summary>
        ///     Runs this instance.
        /// </summary>
        void Run();
    }
}
