using System.Collections.Generic;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServicesInterfaces.PathServices
{
    /// <summary>
    /// Motion nodes of several synchronized paths arranged in rows. Each row holds the nodes that
    /// belong together in time, and a row can hold virtual points, so row order can differ from the
    /// order on each path.
    /// </summary>
    public interface ISyncMotionSequence
    {
        /// <summary>
        /// Provides access to the forming synchronized motion nodes sequence.
        /// Note: Row definition may differ from "natural" sequence order (designed, internal, virtual point).
        /// </summary>
        /// <param name="index">Row index number</param>
        List<IMotionNode> this[int index] { get; }

        /// <summary>
        /// Gets the synchronized paths.
        /// </summary>
        List<IPath> SynchronizedPaths { get; }

        /// <summary>
        /// Gets a value indicating whether all forming paths are synchronized.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets number of synchronized motions (rows).
        /// </summary>
        int NumSyncedMotions { get; }

        /// <summary>
        /// Gets the number of synchronized paths.
        /// </summary>
        int NumSyncedPathes { get; }

        /// <summary>
        /// Gets the last known (non-virtual) motion node of the forming paths in a selected row.
        /// </summary>
        IMotionNode GetLastKnownMotionNodeOfPathInRow(int row, IPath path);

        /// <summary>
        /// Gets the containing row number of a motion node.
        /// </summary>
        int GetMotionNodeRow(IMotionNode node);
    }
}
