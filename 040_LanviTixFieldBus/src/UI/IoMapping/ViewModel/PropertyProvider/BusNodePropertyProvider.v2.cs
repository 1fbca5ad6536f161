/*
 * Exposes one property for a bus node: its name, read-only and labelled as the original name. The
 * getter lambda reads treeNode.Name each time it is called, so the displayed value follows the
 * node rather than a copy.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.Properties;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.PropertyProvider
{
  internal class BusNodePropertyProvider : IPropertyProvider
  {
    private readonly INode treeNode;

    public BusNodePropertyProvider(INode treeNode)
    {
      this.treeNode = treeNode;
    }

    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield return PropertySetup.For<string>(nameof(treeNode.Name), () => treeNode.Name)
        .SetReadOnly()
        .WithDisplayName(Resource.IoTreePanelFieldOriginalName);
    }

    public string Name
    {
      get
      {
        // Always null, and assigning Name throws NotSupportedException, so callers can only read
        // it.
        return null;
      }

      set
      {
        throw new System.NotSupportedException();
      }
    }
  }
}
