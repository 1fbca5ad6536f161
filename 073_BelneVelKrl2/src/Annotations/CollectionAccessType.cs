namespace BelneVel.Krl2.Annotations
{
    using System;

    /// <summary>
    /// Specifies the type of collection access.
    /// </summary>
    /// <remarks>
    /// Collection usage explicitly or indirectly accesses collection  
    /// content. Usually, collection content is accessed through the 
    /// [].get, [].set, using the foreach statement or through the 
    /// IEnumerable generic interface.
    /// </remarks>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// Indicates that the mentioned collection is never accessed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates that the collection content is accessed for read-access only.
        /// </summary>
        Read = 1,

        /// <summary>
        /// Indicates that collection content is accessed to modify existing content.
        ///  As a result, the referenced collection is not null or empty after analysis is done.
        /// </summary>
        ModifyExistingContent = 2,

        /// <summary>
        /// Indicates that items are added or completely removed from the mentioned collection.
        ///  As a result, after analysis has been performed, the referenced collection may become
        /// null or empty although not being null or empty before analysis.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }
}
