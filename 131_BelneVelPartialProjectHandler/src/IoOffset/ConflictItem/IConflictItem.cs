using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.IoOffset.Enums;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using System.Collections.Generic;

namespace BelneVel.PartialProjectHandler.IoOffset.ConflictItem
{
    /// <summary>
    /// Represents a conflict for potential index conflicts regarding KRC input / output (I/O) signals within a project.
    /// </summary>
    public interface IConflictItem
    {
        /// <summary>
        /// Gets the name of the conflict area. It consists of all names of the KRC input / output signal areas that conflict with each other.
        /// e.g. "AI, AO, DI, DO" means that the conflict exists among all of the adapters.
        /// </summary>
        string ConflictArea { get; }

        /// <summary>
        /// Gets the KRC (robot controller) groups that are identified as conflicting.
        /// Each group represents a set of signals deployed between KRC and FDT adapters.
        /// </summary>
        IEnumerable<IKrcGroup> ConflictedGroups { get; }

        /// <summary>
        /// Gets the target index signals are affected by the conflict detection process.
        /// These signals are candidates for potential modifications based on the changing the Krc indexes that are under the conflicting situation.
        /// Conflict-fixing process uses these objects.
        /// </summary>
        IList<IEditableIndex> ConflictTargetSignals { get; }

        /// <summary>
        /// Gets the message describing the nature of the conflict that is languagized by Syritia.
        /// </summary>
        /// <remarks>The message might be used in the UI</remarks>
        string ConflictMessage { get; }

        /// <summary>
        /// Gets the level of error based on the conflict resolution points.
        /// The higher the level, the more severe the conflict is.
        /// This enumeration provides a streamlined means of representing the severity of conflicts related to index management in a project.
        /// </summary>
        ErrorLevel ErrorLevel { get; }

        /// <summary>
        /// Gets the name of the predefined resource list associated with this conflict.
        /// The resource's name list encapsulates the relationship between the conflicted groups and their mapping to
        /// controller resources, with the Krc I/O input / output signals defined by Syritia.
        /// </summary>
        PredefinedResourceList ResourceListName { get; }
    }
}
