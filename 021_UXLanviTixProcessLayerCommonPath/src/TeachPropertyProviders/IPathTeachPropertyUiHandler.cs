/*
 * Property provider for a teach view that exposes its current descriptors and can be reset.
 */
using System.Collections.Generic;
using LanviTix.Properties;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
  public interface IPathTeachPropertyUiHandler : IPropertyProvider
  {
    IEnumerable<IPropertyDescriptor> CurrentPropertyDescriptors { get; }

    void Reset();
  }
}
