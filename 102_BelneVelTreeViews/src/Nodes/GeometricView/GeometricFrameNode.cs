/*
 * Shows a geometric frame in the geometric model tree, with the frame's physical object appended
 * to the name, while renaming and editing work on the plain base name.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

// ReSharper disable once CheckNamespace
namespace BelneVel.TreeViews.Nodes.GeometricView
{
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStoreUI.StructureProvider;

    using System.Globalization;

    /// <summary>
    /// Describes a geometric frame node in geometric model view
    /// </summary>
    internal class GeometricFrameNode : LandaliaTreeBaseNode
    {
        public GeometricFrameNode(IGeometricFrame frame, NodeObject parentNode)
            : base(frame, parentNode)
        {
        }

        public override string DisplayName
        {
            get
            {
                // For a base name "F1" and a physical object that formats as "Table", the shown
                // name is "F1 (Parent: Table)"; a null physical object leaves the parentheses
                // empty.
                return string.Format(
                    CultureInfo.CurrentUICulture,
                    "{0} (Parent: {1})",
                    base.DisplayName,
                    Frame.PhysicalObject);
            }

            set
            {
                base.DisplayName = value;
            }
        }

        /// <summary>
        /// Editing starts from the bare name, so the parent suffix is never written back through
        /// the setter.
        /// </summary>
        public override string EditableDisplayName => base.DisplayName;

        public IGeometricFrame Frame => Object as IGeometricFrame;
    }
}
