namespace BelneVel.CatalogGeneratorConsole.Configuration.Controller
{
    /// <summary>
    ///     Configuration of the catalog generator
    /// </summary>
    public class Configuration
    {
        /// <summary>
        ///     Gets or sets the default files that must be added to each catalog element
        /// </summary>
        public DefaultFiles DefaultFiles { get; set; }
    }
}
