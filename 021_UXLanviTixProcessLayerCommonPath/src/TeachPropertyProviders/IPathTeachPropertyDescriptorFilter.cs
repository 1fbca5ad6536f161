/*
 * Decides whether one property descriptor is shown in the given teach view.
 */
using LanviTix.Properties;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
  public interface IPathTeachPropertyDescriptorFilter
  {
    bool CanDisplay(IPropertyDescriptor propertyDescriptor, PathTeachViewKind viewKind);
  }
}
