using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Class to distinguish different messages in the ImportView
    /// </summary>
    public class InfoEntry : Entry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InfoEntry"/> class.
        /// </summary>
        /// <param name="entry">entry</param>
        /// <param name="resourceAccessor">resourceAccessor</param>
        public InfoEntry(ParseResult.MessageEntry entry, IResourceAccessor resourceAccessor) 
            : base(entry, EntryType.Info, resourceAccessor)
        {
        }
    }
}
