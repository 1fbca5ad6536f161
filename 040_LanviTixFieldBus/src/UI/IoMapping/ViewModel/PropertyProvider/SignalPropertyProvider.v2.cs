/*
 * Builds the property-panel entries for a single signal tree node and routes edits back through
 * the signal manager. The signal is taken from the wrapper's Data once, in the constructor.
 * GetProperties is an iterator, so entries are built only when enumerated, and each getter lambda
 * reads the live signal or wrapper. The isReadOnly flag picks between locked and editable versions
 * of the display name and type. Edits go through SetDisplayName and SetDataType, which send one
 * (property, value) pair to ISignalManager.ModifySignal. The type choices come from the manager's
 * compatible types.
 */
using System.Collections.Generic;
using System.Reflection;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.Properties;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.PropertyProvider
{
  internal class SignalPropertyProvider : IPropertyProvider
  {
    private readonly bool isReadOnly;
    private readonly ISignal signal;
    private readonly ISignalManager signalManager;
    private readonly ITreeNodeWrapper treeNodeWrapper;

    public SignalPropertyProvider(ISignalManager signalManager, ITreeNodeWrapper treeNodeWrapper, bool isReadOnly)
    {
      this.signalManager = signalManager;
      this.treeNodeWrapper = treeNodeWrapper;
      this.isReadOnly = isReadOnly;
      // The as-cast leaves signal null when Data is not an ISignal. GetProperties dereferences
      // signal.Type when enumerated, so such a wrapper fails there.
      signal = treeNodeWrapper.Data as ISignal;
    }

    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield return PropertySetup.For(nameof(signal.OriginalName), () => signal.OriginalName)
        .SetReadOnly()
        .WithDisplayName(Resource.IoTreePanelFieldOriginalName);

      if (isReadOnly)
      {
        yield return PropertySetup.For(nameof(signal.DisplayName), () => signal.DisplayName)
                    .SetReadOnly()
                    .WithDisplayName(Resource.IoTreePanelFieldDisplayName);

        // The setter is still passed, but SetReadOnly marks the entry locked; the allowed type
        // list is still attached for display.
        yield return PropertySetup.For(nameof(signal.Type), () => signal.Type, SetDataType, signal.Type.GetType())
                    .SetReadOnly()
                    .SetAllowedValues(SignalTypeValues())
                    .WithDisplayName(Resource.IoTreePanelFieldType);
      }
      else
      {
        // Editable display name: SetDisplayName is the write path, and the validation returns the
        // "cannot be empty" resource text for an empty value, or null to accept it.
        yield return PropertySetup.For(nameof(signal.DisplayName), () => signal.DisplayName, SetDisplayName)
          .WithDisplayName(Resource.IoTreePanelFieldDisplayName)
                    .AddValidation(s =>
                    {
                      return string.IsNullOrEmpty(s.ToString()) ? Resource.PropertyPanelContentCannotBeEmpty : null;
                    });

        yield return PropertySetup.For(nameof(signal.Type), () => signal.Type, SetDataType, signal.Type.GetType())
                  .SetAllowedValues(SignalTypeValues())
                  .WithDisplayName(Resource.IoTreePanelFieldType);
      }

      // The value type comes from the runtime type of the boxed BitLength value rather than being
      // written out.
      yield return PropertySetup.For(nameof(signal.Type.BitLength), () => signal.Type.BitLength, signal.Type.BitLength.GetType())
        .SetReadOnly()
        .WithDisplayName(Resource.IoTreePanelFieldBitLength);

      // GetType cannot be called on null, so a missing DisplayAddress falls back to typeof(string)
      // as the value type.
      yield return PropertySetup.For(nameof(signal.DisplayAddress), () => signal.DisplayAddress, signal.DisplayAddress?.GetType() ?? typeof(string))
        .SetReadOnly()
        .WithDisplayName(Resource.IoTreePanelFieldAddress);

      // Connection and simulation state come from the tree wrapper, not the signal, and are always
      // read-only.
      yield return PropertySetup.For(nameof(treeNodeWrapper.IsConnected), () => treeNodeWrapper.IsConnected, treeNodeWrapper.IsConnected.GetType())
        .SetReadOnly()
        .WithDisplayName(Resource.IoTreePanelFieldConnected);

      yield return PropertySetup.For(nameof(treeNodeWrapper.HasSimulation), () => treeNodeWrapper.HasSimulation, treeNodeWrapper.HasSimulation.GetType())
        .SetReadOnly()
        .WithDisplayName(Resource.IoTreePanelFieldSimulation);
    }

    /// <summary>
    /// Always null, and assigning Name throws NotSupportedException.
    /// </summary>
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

    private void SetDataType(object dataType)
    {
      // Looks the property up by name on the signal's runtime type, so the change is described by
      // reflection and applied by the manager, not set directly here.
      var propertyInfo = signal.GetType().GetProperty(nameof(ISignal.Type));
      signalManager.ModifySignal(signal, new List<System.Tuple<PropertyInfo, object>>()
      {
          new System.Tuple<PropertyInfo, object>(propertyInfo, dataType)
      });
    }

    private void SetDisplayName(string displayName)
    {
      var propertyInfo = signal.GetType().GetProperty(nameof(ISignal.DisplayName));
      signalManager.ModifySignal(signal, new List<System.Tuple<PropertyInfo, object>>()
      {
          new System.Tuple<PropertyInfo, object>(propertyInfo, displayName)
      });
    }

    private IEnumerable<AllowedValue> SignalTypeValues()
    {
      // Asks the manager for types compatible with the current signal type. Because this is an
      // iterator, the query runs only when the allowed values are enumerated.
      var values = signalManager.GetCompatibleTypes((treeNodeWrapper.Data as ISignal)?.Type);
      foreach (var value in values)
      {
        // Each choice pairs the type object, used as the value, with its DisplayText, used as the
        // label.
        yield return new AllowedValue(value, value.DisplayText);
      }
    }
  }
}
