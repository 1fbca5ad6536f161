/*
 * Wraps a block feature that serves as a Cartesian safety space. The creation factory builds the
 * block on a component's root feature, hides all properties except the three dimensions and
 * "Visible", sets each dimension to 1000, applies the ignored-space surface material and rebuilds.
 * Both factory methods go through the constructor, which marks the feature with a hidden boolean
 * flag. Dimensions are parsed from invariant-culture strings, and transforms are read through the
 * feature's first node instance.
 */
using System;
using System.Globalization;
using System.Linq;

using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
  internal class SpaceCartesianTemplateWrapper : ISpaceCartesianTemplateWrapper, IFeatureTemplateWrapper
  {
    private const string HeightPropertyName = "Height";
    /// <summary>
    /// Name of the hidden boolean property that the constructor sets to true on every wrapped
    /// feature.
    /// </summary>
    internal const string SafetySpaceCartesianPropertyName = "IsCartesianSafetySpace";

    private const string LengthPropertyName = "Length";
    private const string WidthPropertyName = "Width";
    private readonly IBlockFeature feature;

    private SpaceCartesianTemplateWrapper(IBlockFeature blockFeature)
    {
      this.feature = blockFeature;
      // Wrapping an existing feature through WrapFeature also stamps this flag, so every wrapper
      // instance carries it.
      SetSafetySpaceDataProperty(blockFeature);
    }

    public Vector3 GetDimension()
    {
      // Invariant-culture parsing matches how the factory writes the values, so "1000" reads back
      // as 1000.0 regardless of the current culture's decimal separator.
      var length = double.Parse(this.feature.GetProperty(LengthPropertyName).Value.ToString(), CultureInfo.InvariantCulture);
      var width = double.Parse(this.feature.GetProperty(WidthPropertyName).Value.ToString(), CultureInfo.InvariantCulture);
      var height = double.Parse(this.feature.GetProperty(HeightPropertyName).Value.ToString(), CultureInfo.InvariantCulture);

      return new Vector3(length, width, height);
    }

    public Matrix GetTransformationInWorld()
    {
      // First() throws if the feature has no node instances; only the first instance's world
      // transform is returned.
      var templateSpace = this.feature.NodeInstances.First();
      return templateSpace.GetFeatureTransformationInWorld(this.feature);
    }

    public Vector3 GetPosition()
    {
      // This position is relative to the component root frame, not the world, because the
      // component's world transform is inverted before combining.
      var transformationToComponentRoot = this.feature.GetRelativeTransformationToComponentRoot();

      return transformationToComponentRoot.GetP();
    }

    public void Select()
    {
      var selectionManager = IoC.Get<ISelectionManager>();
      selectionManager.SetSelection(this.feature);
    }

    public static ISpaceCartesianTemplateWrapper CreateNewTemplateSpaceCartesian(ISimComponent component)
    {
      var blockFeature = component.RootNode.RootFeature.CreateFeature<IBlockFeature>();
      blockFeature.SetName("SafetySpaceCartesian");

      // Every property except Length, Width, Height and Visible is hidden, leaving only the size
      // and visibility for the user to edit.
      var invisibleProperties =
        from propertyName in blockFeature.PropertyNames
        where !propertyName.Equals(LengthPropertyName) && !propertyName.Equals(WidthPropertyName) && !propertyName.Equals(HeightPropertyName) && !propertyName.Equals("Visible")
        select propertyName;

      foreach (var propertyName in invisibleProperties)
      {
        var property = blockFeature.GetProperty(propertyName);
        property.IsVisible = false;
      }

      var dimensionProperties =
        from propertyName in blockFeature.PropertyNames
        where propertyName.Equals(LengthPropertyName) || propertyName.Equals(WidthPropertyName) ||
              propertyName.Equals(HeightPropertyName)
        select propertyName;

      foreach (var propertyName in dimensionProperties)
      {
        var property = blockFeature.GetProperty(propertyName);
        // Each dimension starts at 1000, written with invariant culture so that GetDimension can
        // parse it back.
        property.Value = 1000.0.ToString(CultureInfo.InvariantCulture);
      }

      var iss = IoC.Get<ISpaceMonitoringFeatureMaterial>().IgnoredSpaceSurfaceMaterial;
      blockFeature.SetPropertyValues(new[] { new Tuple<string, object>("Material", iss) });

      // Rebuild runs after the property and material changes so the block's geometry reflects
      // them.
      blockFeature.Rebuild();

      return new SpaceCartesianTemplateWrapper(blockFeature);
    }

    public static ISpaceCartesianTemplateWrapper WrapFeature(IBlockFeature blockFeature)
    {
      return new SpaceCartesianTemplateWrapper(blockFeature);
    }

    private static void SetSafetySpaceDataProperty(IPropertyContainer propertyContainer)
    {
      // An existing flag property is reused, so wrapping the same feature twice does not create a
      // duplicate property.
      var safetySpaceProperty = propertyContainer.GetProperty(SafetySpaceCartesianPropertyName) ??
                                propertyContainer.CreateProperty(
                                  typeof(bool),
                                  PropertyConstraintType.Free,
                                  SafetySpaceCartesianPropertyName);
      safetySpaceProperty.Value = true;
      safetySpaceProperty.IsVisible = false;
    }
  }
}
