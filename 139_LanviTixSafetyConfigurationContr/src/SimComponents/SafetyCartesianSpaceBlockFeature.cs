/*
 * Wraps a block feature that sits inside a cartesian space component, so the block's size,
 * material and placement can be driven from a size DTO and matrices. Instances come only from the
 * two Create methods. One adds a new block feature under the component's root feature. The other
 * wraps an existing feature and reads the space number and controller id back from its parent
 * component. The setters return without effect when the wrapped feature is null or invalid.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyCartesianSpaceBlockFeature : SafetyComponentFeature, ISafetyCartesianSpaceBlockFeature
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SafetyCartesianSpaceBlockFeature"/>.
        /// </summary>
        private SafetyCartesianSpaceBlockFeature(uint spaceNumber, string controllerId, IBlockFeature visualObject) : base(controllerId, visualObject)
        {
            SpaceNumber = spaceNumber;
        }

        /// <inheritdoc />
        public uint SpaceNumber { get; }

        /// <inheritdoc />
        public Matrix GetTransformationMatrix()
        {
            return ((IVisualObject)VisualObject).TransformationInReference;
        }

        /// <summary>
        /// Updates the size of the 3D feature.
        /// </summary>
        /// <param name="sizeDto">The size dto containing the new values to use.</param>
        public void SetSize(ISafetySpaceCartesianSizeDto sizeDto)
        {
            // The lifted null check treats a null VisualObject the same as an invalid one: `null
            // ?? true` and `!false` both lead to the early return.
            if (!VisualObject?.IsValid ?? true) return;

            // Each dimension is the span between the max and min bound on its axis, passed as a
            // string; for example, XMin -200 and XMax 300 give a Length of "500".
            VisualObject.SetPropertyValues(new List<System.Tuple<string, object>>
            {
                new System.Tuple<string, object>("Length", $"{sizeDto.XMax.Value - sizeDto.XMin.Value}"),
                new System.Tuple<string, object>("Width", $"{sizeDto.YMax.Value - sizeDto.YMin.Value}"),
                new System.Tuple<string, object>("Height", $"{sizeDto.ZMax.Value - sizeDto.ZMin.Value}")
            });
        }

        public IMaterial GetMaterial()
        {
            // Reads the Material property directly, without the validity guard that the setters
            // use.
            return VisualObject.GetProperty("Material").Value as IMaterial;
        }

        public void SetMaterial(IMaterial material)
        {
            if (!VisualObject?.IsValid ?? true) return;

            // The material is written to the feature's Material property first. It is then written
            // to the geometry set of the first node instance that belongs to this feature. If no
            // such set exists, or it is invalid, only the property changes.
            VisualObject.GetProperty("Material").Value = material;

            var geometrySet = VisualObject.NodeInstances[0].Geometry.GeometrySets.FirstOrDefault(gs => gs.Feature == VisualObject);
            if (geometrySet == null || !geometrySet.IsValid) return;

            geometrySet.Material = material;
        }

        public void SetTransformationMatrix(Matrix matrix)
        {
            if (!VisualObject?.IsValid ?? true) return;

            // The rotation is zeroed before the matrix is assigned, so the block takes only the
            // translation of the given matrix.
            matrix.SetWPR(new Vector3(0, 0, 0));
            (VisualObject as IVisualObject).TransformationInReference = matrix;
        }

        /// <summary>
        /// Creates a new space feature block.
        /// </summary>
        public static ISafetyCartesianSpaceBlockFeature Create(ISafetyCartesianSpaceComponent component)
        {
            var blockFeature = component.VisualObject.RootNode.RootFeature.CreateFeature<IBlockFeature>();
            // For example, space 3 gives a block named "CartesianSpace3Block".
            blockFeature.Name = $"CartesianSpace{component.SpaceNumber}Block";

            return new SafetyCartesianSpaceBlockFeature(component.SpaceNumber, component.ControllerId, blockFeature);
        }

        /// <summary>
        /// Gets an instance from the given feature.
        /// </summary>
        public static ISafetyCartesianSpaceBlockFeature Create(IBlockFeature feature)
        {
            // Throws if the feature has no parent or the parent is not a cartesian space.
            // SafetyCartesianSpaceComponent.Create can also throw if the parent lacks a controller
            // id or the SpaceNumber property.
            if (!feature.TryGetParentComponent(out var parent) || !parent.IsOfType(SafetySimComponentTypes.CartesianSpace))
                throw new System.ArgumentException("The given feature does not have any parent component valid for this operation.", nameof(feature));

            var spaceComponent = SafetyCartesianSpaceComponent.Create(parent);
            return new SafetyCartesianSpaceBlockFeature(spaceComponent.SpaceNumber, spaceComponent.ControllerId, feature);
        }
    }
}
