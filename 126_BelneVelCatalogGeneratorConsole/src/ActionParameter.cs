namespace BelneVel.CatalogGeneratorConsole
{
    /// <summary>
    /// Parameters handed to a build action.
    /// </summary>
    public class ActionParameter
    {
        /// <summary>
        /// Gets or sets the directory the action takes its sources from
        /// </summary>
        public string SourceDirectory { get; set; }
    }
}
