using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Class to distinguish different messages in the ImportView
    /// </summary>
    public class ErrorEntry : Entry      
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEntry"/> class.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="resourceAccessor">resourceAccessor</param>
        public ErrorEntry(ParseResult.MessageEntry entry, IResourceAccessor resourceAccessor) 
            : base(entry, EntryType.Error, resourceAccessor)
        {
        }
    }
}
