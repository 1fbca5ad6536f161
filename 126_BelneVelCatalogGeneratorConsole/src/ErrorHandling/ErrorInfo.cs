namespace BelneVel.CatalogGeneratorConsole.ErrorHandling
{
    /// <summary>
    /// real Information for Errors
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorInfo"/> class.
        /// </summary>
        /// <param name="errorCount">The Count of Errors</param>
        /// <param name="catalogGeneratorResult">The result of the Method CatalogGenerator</param>
        public ErrorInfo(int errorCount, CatalogGeneratorResult catalogGeneratorResult)
        {
            // The values are stored as given, without validation; a negative count or a null
            // result is kept unchanged.
            this.ErrorCount = errorCount;
            this.CatalogGeneratorResult = catalogGeneratorResult;
        }

        /// <summary>
        /// Gets the count of Errors
        /// </summary>
        public int ErrorCount { get; private set; }

        /// <summary>
        /// Gets the result of the CatalogGeneratorMethode
        /// </summary>
        public CatalogGeneratorResult CatalogGeneratorResult { get; private set; }
    }
}
