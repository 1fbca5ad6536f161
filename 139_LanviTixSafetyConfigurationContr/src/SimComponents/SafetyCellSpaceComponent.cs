/*
 * Wraps a controller's cell space component. Create(controllerId, application) reuses an existing
 * cell space component for that controller. Otherwise it creates one named "Safety Cell Space",
 * locks it and attaches it under the robot world node. Create(component) checks an existing
 * component and reads its controller id from it. The wrapper creates numbered corner frame
 * features and the geometry feature, and can re-attach itself to the world node.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    /// <summary>
    /// Wrapper for cell space components.
    /// </summary>
    public class SafetyCellSpaceComponent : SafetyComponent, ISafetyCellSpaceComponent
    {
        /// <summary>
        /// No number is appended; unlike cartesian spaces, the lookup uses only the type and
        /// controller id.
        /// </summary>
        private const string CellSpaceComponentName = "Safety Cell Space";

        private SafetyCellSpaceComponent(string controllerId, ISimComponent visualObject) : base(controllerId,
            visualObject)
        {
        }

        /// <inheritdoc />
        public ISafetyCellSpaceCornerFeature CreateCorner(uint cornerId)
        {
            return SafetyCellSpaceCornerFeature.Create(cornerId, this);
        }

        /// <inheritdoc />
        public ISafetyCellSpaceGeometryFeature CreateGeometry()
        {
            return SafetyCellSpaceGeometryFeature.Create(this);
        }

        /// <summary>
        /// Places the component underneath the world node.
        /// </summary>
        public void AttachToWorldNode()
        {
            // Returns when VisualObject is null or invalid.
            if (!(VisualObject?.IsValid ?? false)) return;

            AttachToWorld(VisualObject, ControllerId);
            // Rebuilds after re-attaching; the creation path attaches without rebuilding.
            Rebuild();
        }

        /// <summary>
        /// Creates a new component for the given controller-id or returns an existing one.
        /// </summary>
        public static ISafetyCellSpaceComponent Create(string controllerId, IApplication application)
        {
            // No predicate is passed, so any cell space component with this controller id is
            // reused.
            var visualObject = GetComponent(SafetySimComponentTypes.CellSpace, controllerId, application) ??
                               CreateNewCellSpaceComponent(controllerId, application);

            return new SafetyCellSpaceComponent(controllerId, visualObject);
        }

        /// <summary>
        /// Gets an instance from the given component.
        /// </summary>
        public static ISafetyCellSpaceComponent Create(ISimComponent component)
        {
            // Throws unless the component is a safety component of the cell space type that
            // carries a controller id.
            if (!component.IsSafetySimComponent() || !component.IsOfType(SafetySimComponentTypes.CellSpace) ||
                !component.TryGetControllerId(out var controllerId))
                throw new ArgumentException(
                    "The given component does not have the properties required for this operation or is of the wrong type.", nameof(component));

            return new SafetyCellSpaceComponent(controllerId, component);
        }

        private static void AttachToWorld(ISimComponent component, string controllerId)
        {
            AttachToNode(component, IoC.Get<IRobotPositionProvider>().GetRobotWorldNode(controllerId));
        }

        private static ISimComponent CreateNewCellSpaceComponent(string controllerId, IApplication application)
        {
            var component = CreateNewComponent(SafetySimComponentTypes.CellSpace, controllerId, CellSpaceComponentName,
                application);
            // The new component is locked before it is attached.
            component.IsLocked = true;
            AttachToWorld(component, controllerId);

            return component;
        }
    }
}
