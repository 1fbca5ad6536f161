using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.IoOffset
{
    /// <summary>
    /// Interface that provides the method required for managing editable indexes related to signals in KRC groups.
    /// </summary>
    public interface IEditableIndexKrcGroup : IEditableIndex
    {
        /// <summary>
        /// Gets the original KRC (robot controller) group associated with this instance.
        /// This property holds the representation of the group data as it was 'initially' loaded from the catalog file (as a IGroup object).
        /// </summary>
        IGroup OriginalGroup { get; }
    }
}
