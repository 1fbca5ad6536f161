namespace BelneVel.CatalogGeneratorConsole.ErrorHandling
{
    /// <summary>
    ///     The message code.
    /// </summary>
    public enum MessageCode
    {
        /// <summary>
        ///     The unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        ///     The item added.
        /// </summary>
        ItemAdded = 1
    }
}
