using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Class to distinguish different messages in the ImportView
    /// </summary>
    public class WarningEntry : Entry
    {
        /// <summary>
        /// Initializes a new instance of the <class cref="WarningEntry"></class> class.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="resourceAccessor">resourceAccessor</param>
        public WarningEntry(ParseResult.MessageEntry entry, IResourceAccessor resourceAccessor)
            : base(entry, EntryType.Warning, resourceAccessor)
        {
        }
    }
}
