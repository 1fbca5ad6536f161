using LanviTix.SafetyConfiguration.Contracts.Enums;
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
  /// <summary>
  ///   Represents a helper method that makes checks and operations on sim components and its children easier
  ///   This class is static, because it just processes other objects and does not need to store any properties.
  /// </summary>
  public static class SimComponentFeatureExtensions
  {
    /// <summary>
    ///   Checks if a feature is a part of a cartesian space component.
    /// </summary>
    /// <param name="feature">The feature including its own component.</param>
    /// <returns>True if this features belong to a component of a cartesian space component.</returns>
    public static bool IsCartesianSpace(this IBlockFeature feature)
    {
      // This is false when the feature's root has no node instance, because then no parent
      // component can be found.
      return feature.TryGetParentComponent(out var parentComponent) &&
             parentComponent.IsOfType(SafetySimComponentTypes.CartesianSpace);
    }

    /// <summary>
    /// Returns true when the feature shows a cell space's corner
    /// </summary>
    /// <param name="feature">The feature which should be identified</param>
    /// <returns>true when feature is a cell space's corner</returns>
    public static bool IsCellSpaceCorner(this IFrameFeature feature)
    {
      // A cell space component's frames count as corners only when they carry the corner id
      // property. Other frames in the component are excluded.
      return feature.TryGetParentComponent(out var parentComponent) &&
             parentComponent.IsOfType(SafetySimComponentTypes.CellSpace) && feature.PropertyNames.Contains(SafetyCellSpaceCornerFeature.CornerIdPropertyName);
    }

    /// <summary>
    /// Returns true when the geometry consits of a cell space
    /// </summary>
    /// <param name="feature">the geometry feature</param>
    /// <returns>true if the geometry is a part of a cell space</returns>
    public static bool IsCellSpaceGeometry(this IGeometryFeature feature)
    {
      return feature.TryGetParentComponent(out var parentComponent) &&
             parentComponent.IsOfType(SafetySimComponentTypes.CellSpace);
    }

    /// <summary>
    /// Checks if a sphere feature is a part of a tool sphere component.
    /// </summary>
    /// <param name="feature">The feature including its own component.</param>
    /// <returns>True if this features belong to a component of a tool sphere component.</returns>
    public static bool IsToolSphere(this ISphereFeature feature)
    {
      return feature.TryGetParentComponent(out var parentComponent) &&
             parentComponent.IsOfType(SafetySimComponentTypes.ToolSphere);
    }

    /// <summary>
    /// Checks if a feature is a part of a tool component.
    /// </summary>
    /// <param name="feature">The feature including its own component.</param>
    /// <returns>True if this features belong to a component of a tool component.</returns>
    public static bool IsToolTcp(this IFrameFeature feature)
    {
      return feature.TryGetParentComponent(out var parentComponent) &&
             parentComponent.IsOfType(SafetySimComponentTypes.Tool);
    }

    /// <summary>
    /// The component is taken from the first node instance of the root feature. Further instances
    /// are ignored. The method returns false instead of throwing when the root feature has no
    /// instance.
    /// </summary>
    public static bool TryGetParentComponent(this IFeature feature, out ISimComponent parentComponent)
    {
      parentComponent = feature.RootFeature.NodeInstances.FirstOrDefault()?.Component;
      return parentComponent != null;
    }

    /// <summary>
    /// Unlike TryGetParentComponent, this uses the feature's own node instances, not those of its
    /// root feature.
    /// </summary>
    private static bool TryGetParentNode(this IFeature feature, out ISimNode parentNode)
    {
      parentNode = feature.NodeInstances.FirstOrDefault();
      return parentNode != null;
    }

    /// <summary>
    /// Get the transformation of the given feature in relation to its component root frame.
    /// </summary>
    /// <param name="feature">The feature to get the transformation for.</param>
    /// <returns>The transformation matrix of the given feature in relation to its parent component.</returns>
    public static Matrix GetRelativeTransformationToComponentRoot(this IFeature feature)
    {
      // Both the component and the node are needed. A feature that is missing either one throws
      // instead of yielding a partial transformation.
      if (!feature.TryGetParentComponent(out var parentComponent) ||
          !feature.TryGetParentNode(out var parentNode))
      {
        throw new ArgumentException("The given feature has no parent node or component valid for this operation.", nameof(feature));
      }

      // Multiplying the feature's world transformation by the inverse of the component's world
      // transformation expresses the feature in the component root frame. For example, with the
      // component at world x = 500 and the feature at world x = 700, the result is x = 200.
      return parentComponent.TransformationInWorld.Inverse() * parentNode.GetFeatureTransformationInWorld(feature);
    }
  }
}
