using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.FieldBus.Icons;
using LanviTix.FieldBus.Properties;

namespace LanviTix.FieldBus.CellDiagramIntegration
{
  public class FieldbusRootNode : NodeBase, IFieldbusRootNode
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="deviceController"></param>
    /// <param name="fieldbusNodeProvider"><see cref="IStructureProvider"/> of this node</param>
    public FieldbusRootNode(IDeviceController deviceController, FieldbusNodeProvider fieldbusNodeProvider)
    {
      FieldbusNodeProvider = fieldbusNodeProvider;
      DeviceController = deviceController;
    }

    public IDeviceController DeviceController { get; }

    public IStructureProvider FieldbusNodeProvider { get; }

    /// <summary>
    /// Raises NodeChanged for this root node with null arguments.
    /// </summary>
    public Action CallBackAction => () =>
    {
      InvokeNodeChanged(this, null);
    };

    public override string Name => Resource.FieldbusRootNode;

    /// <summary>
    /// The order the element will appear in the structure.
    /// </summary>
    public override uint Order => 5000;

    public override IList<ITag> Tags => new List<ITag>
    {
      Tag.PredefinedControllerTag,
      new Tag("Fieldbus", Resource.Fieldbus)
    };

    public override string SvgIconName => IconNames.Bus;

    public override string Category => Resource.Fieldbus;

    #region Overrides of Object

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <returns>
    /// true if the specified object is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param>
    public override bool Equals(object obj)
    {
      // Two roots are equal when their controllers are equal; the provider is ignored.
      return (obj is FieldbusRootNode other) && other.DeviceController.Equals(DeviceController);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
      // OriginalObject is never set here, so this may return -1 for all roots, which puts every
      // root in the same hash bucket.
      return OriginalObject?.GetHashCode() ?? -1;
    }

    #endregion
  }
}
