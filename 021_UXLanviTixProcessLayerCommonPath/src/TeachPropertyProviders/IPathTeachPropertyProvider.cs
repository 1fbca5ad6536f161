/*
 * Supplies the property descriptors to show for a given teach view.
 */
using System.Collections.Generic;
using LanviTix.Properties;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
  public interface IPathTeachPropertyProvider
  {
    IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind);
  }
}
