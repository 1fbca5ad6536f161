/*
 * Wraps the geometry feature of a cartesian space component, which holds line geometry.
 * Create(component) adds a new feature under the component's root feature. Create(feature) wraps
 * an existing feature through its parent cartesian space component and throws ArgumentException if
 * the parent is missing or of another type. Deleting clears the geometry before the base deletion
 * runs.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyCartesianSpaceGeometryFeature : SafetyComponentFeature, ISafetyCartesianSpaceGeometryFeature
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SafetyCartesianSpaceGeometryFeature"/>.
        /// </summary>
        private SafetyCartesianSpaceGeometryFeature(uint spaceNumber, string controllerId, IGeometryFeature visualObject) : base(controllerId, visualObject)
        {
            SpaceNumber = spaceNumber;
        }

        /// <inheritdoc />
        public void ClearGeometry()
        {
            if (!VisualObject?.IsValid ?? true) return;

            (VisualObject as IGeometryFeature).Geometry.Clear();
        }

        /// <inheritdoc />
        public ILineSet CreateLineSet()
        {
            // Has no validity guard, unlike ClearGeometry; the created set is cast to ILineSet.
            return (ILineSet)(VisualObject as IGeometryFeature).Geometry.CreateGeometrySet(GeometrySetType.Line);
        }

        /// <inheritdoc />
        public override void DeleteFeature()
        {
            // ClearGeometry returns early on an invalid feature, so it runs before the base
            // deletion.
            ClearGeometry();
            base.DeleteFeature();
        }

        /// <inheritdoc />
        public uint SpaceNumber { get; }

        /// <summary>
        /// Creates a new space geometry feature.
        /// </summary>
        public static ISafetyCartesianSpaceGeometryFeature Create(ISafetyCartesianSpaceComponent component)
        {
            var blockFeature = component.VisualObject.RootNode.RootFeature.CreateFeature<IGeometryFeature>();
            // For example, space 1 gives a feature named "CartesianSpace1Geometry".
            blockFeature.Name = $"CartesianSpace{component.SpaceNumber}Geometry";

            return new SafetyCartesianSpaceGeometryFeature(component.SpaceNumber, component.ControllerId, blockFeature);
        }

        /// <summary>
        /// Gets an instance from the given feature.
        /// </summary>
        public static ISafetyCartesianSpaceGeometryFeature Create(IGeometryFeature feature)
        {
            if (!feature.TryGetParentComponent(out var parent) || !parent.IsOfType(SafetySimComponentTypes.CartesianSpace))
                throw new System.ArgumentException("The given feature does not have any parent component valid for this operation.", nameof(feature));

            var spaceComponent = SafetyCartesianSpaceComponent.Create(parent);
            return new SafetyCartesianSpaceGeometryFeature(spaceComponent.SpaceNumber, spaceComponent.ControllerId, feature);
        }
    }
}
