namespace BelneVel.CatalogGeneratorConsole.ErrorHandling
{
    /// <summary>
    ///     The Result Codes of an operation.
    /// </summary>
    public enum CatalogGeneratorResult
    {
        /// <summary>
        ///     Operation was successful
        /// </summary>
        Success = 0, 

        /// <summary>
        ///     Command line arguments are invalid
        /// </summary>
        InvalidCommandLineArguments = -1, 

        /// <summary>
        ///     Service could not be found
        /// </summary>
        ServiceNotFound = -10, 

        /// <summary>
        ///     At least one catalog element was not generated
        /// </summary>
        LeastOneCatalogElementNotGenerated = -100, 

        /// <summary>
        ///     At least one important catalog element was not generated
        /// </summary>
        LeastOneImportantCatalogElementNotGenerated = -1000, 

        /// <summary>
        ///     An unhandled exception occurred
        /// </summary>
        UnhandledException = -10000
    }
}
