using System.Diagnostics;

namespace BelneVel.ProjectGenerator.Parser
{
    /// <summary>
    /// List of components used in a cabinet or robot project
    /// </summary>
    [DebuggerDisplay("Id = {Id}, ArticleNumber = {ArticleNumber}, Description = {Description}")]
    public class PartsListItem
    {
        /// <summary>
        /// Plain data filled by the parsers. The meaning of Id depends on the file format it came
        /// from.
        /// </summary>
        public string ArticleNumber { get; set; }

        public string Description { get; set; }

        public string Id { get; set; }
    }
}
