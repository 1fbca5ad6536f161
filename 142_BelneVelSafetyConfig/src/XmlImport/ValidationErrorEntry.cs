using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Class to distinguish different messages in the ImportView
    /// </summary>
    public class ValidationErrorEntry : Entry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationErrorEntry"/> class.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="resourceAccessor">resourceAccessor</param>
        public ValidationErrorEntry(ParseResult.MessageEntry entry, IResourceAccessor resourceAccessor)
            : base(entry, EntryType.ValidationError, resourceAccessor)
        {
        }
    }
}
