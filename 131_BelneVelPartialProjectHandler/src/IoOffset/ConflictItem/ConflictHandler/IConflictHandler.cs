using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem.ConflictHandler
{
    /// <summary>
    /// Describes handler that determines index conflicts among KRC IO groups.
    /// </summary>
    public interface IConflictHandler
    {
        /// <summary>
        /// Detects index conflicts among KRC IO groups.
        /// </summary>
        /// <returns>Index conflicts among KRC IO groups</returns>
        IList<IConflictItem> DetectConflictItems();
    }
}
