/*
 * Exposes one property for a signal provider tree node: its name, read-only and labelled as the
 * original name. The getter reads treeNode.Name on every call, and Name is always null and cannot
 * be set.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.Properties;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.PropertyProvider
{
  internal class SignalProviderPropertyProvider : IPropertyProvider
  {
    private readonly ISignalProvider treeNode;

    public SignalProviderPropertyProvider(ISignalProvider treeNode)
    {
      this.treeNode = treeNode;
    }

    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield return PropertySetup.For(nameof(treeNode.Name), () => treeNode.Name)
        .SetReadOnly()
        .WithDisplayName(Resource.IoTreePanelFieldOriginalName);
    }

    public string Name
    {
      get
      {
        return null;
      }

      set
      {
        throw new System.NotSupportedException();
      }
    }
  }
}
