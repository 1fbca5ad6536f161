/*
 * Editable index entry that also exposes the signal it was built from.
 */
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler
{
    public interface IEditableIndexKrcSignal : IEditableIndex
    {
        ISignal OriginalSignal { get; }
    }
}
