/*
 * Wraps the geometry feature of a controller's cell space, which holds triangle geometry.
 * Create(component) adds an unnamed geometry feature under the component's root feature.
 * Create(feature) wraps an existing feature through its parent cell space component and throws
 * ArgumentException if the parent is missing or of another type. DeleteFeature clears the geometry
 * before the base deletion.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyCellSpaceGeometryFeature : SafetyComponentFeature, ISafetyCellSpaceGeometryFeature
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SafetyCellSpaceGeometryFeature"/>.
        /// </summary>
        private SafetyCellSpaceGeometryFeature(string controllerId, IGeometryFeature visualObject) : base(controllerId,
            visualObject)
        {
        }

        /// <inheritdoc />
        public override void DeleteFeature()
        {
            // ClearGeometry returns early on an invalid feature, so it must run before the base
            // deletion.
            ClearGeometry();
            base.DeleteFeature();
        }

        /// <inheritdoc />
        public void ClearGeometry()
        {
            // A null VisualObject counts as invalid and is skipped.
            if (!VisualObject?.IsValid ?? true) return;

            (VisualObject as IGeometryFeature).Geometry.Clear();
        }

        /// <inheritdoc />
        public ITriangleSet CreateTriangleSet()
        {
            // Has no validity guard; the set created with the Triangle type is cast to
            // ITriangleSet.
            return (ITriangleSet) (VisualObject as IGeometryFeature).Geometry.CreateGeometrySet(GeometrySetType.Triangle);
        }

        /// <summary>
        /// Creates a new instance of the feature.
        /// </summary>
        public static ISafetyCellSpaceGeometryFeature Create(ISafetyCellSpaceComponent component)
        {
            // The feature gets no name, unlike the cartesian space features.
            var geometryFeature = component.VisualObject.RootNode.RootFeature.CreateFeature<IGeometryFeature>();

            return new SafetyCellSpaceGeometryFeature(component.ControllerId, geometryFeature);
        }

        /// <summary>
        /// Gets an instance from the given feature.
        /// </summary>
        public static ISafetyCellSpaceGeometryFeature Create(IGeometryFeature feature)
        {
            // The type is checked here first; SafetyCellSpaceComponent.Create then checks the
            // parent again and also requires a controller id.
            if (!feature.TryGetParentComponent(out var parent) ||
                !parent.IsOfType(SafetySimComponentTypes.CellSpace))
                throw new ArgumentException("The given feature has no parent component valid for this operation.", nameof(feature));

            var spaceComponent = SafetyCellSpaceComponent.Create(parent);
            return new SafetyCellSpaceGeometryFeature(spaceComponent.ControllerId, feature);
        }
    }
}
