/*
 * Holds two lists of tool or base references tied to physical objects: workpieces as frame
 * references and external tools as TCP references. Each item keeps its original kinematic,
 * reference and related physical object.
 */
using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    public class ToolAndBaseOverallData
    {
        public ToolAndBaseOverallData(
            IList<PhysicalObjectRelatedToolOrBase<IFrameReference>> workpieces,
            IList<PhysicalObjectRelatedToolOrBase<ITcpReference>> externalTools)
        {
            this.Workpieces = workpieces;
            this.ExternalTools = externalTools;
        }

        public IList<PhysicalObjectRelatedToolOrBase<IFrameReference>> Workpieces { get; }

        public IList<PhysicalObjectRelatedToolOrBase<ITcpReference>> ExternalTools { get; }

        public override string ToString()
        {
            // Formats each list with its own ToString, which for a List<T> shows the type name
            // rather than the items.
            return string.Format("Workpieces: {0}, ExternalTools: {1}", this.Workpieces, this.ExternalTools);
        }
    }

    /// <summary>
    /// T is limited to IFrameTcpBaseReference, so one class can carry both the IFrameReference and
    /// the ITcpReference items; all three values are read-only after construction.
    /// </summary>
    public class PhysicalObjectRelatedToolOrBase<T>
        where T : IFrameTcpBaseReference
    {
        public PhysicalObjectRelatedToolOrBase(
            IKinematicMachine originalKinematic,
            T originalReference,
            IPhysicalObject originalRelatedPhysicalObject)
        {
            this.OriginalKinematic = originalKinematic;
            this.OriginalReference = originalReference;
            this.OriginalRelatedPhysicalObject = originalRelatedPhysicalObject;
        }

        public IKinematicMachine OriginalKinematic { get; }

        public T OriginalReference { get; }

        public IPhysicalObject OriginalRelatedPhysicalObject { get; }
    }
}
