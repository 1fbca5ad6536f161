/*
 * Groups a device controller's option packages under one node. The node carries the controller's
 * simulation component as its visual object and takes its label from a resource string.
 */
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.ObjectStoreMagic.Properties;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public sealed class OptionPackagesNode : NodeBase, IOptionPackagesNode
  {
    public OptionPackagesNode(IDeviceController deviceController, ISimComponent simComponent)
    {
      this.DeviceController = deviceController;
      // The list is read once here. OriginalObject, Equals and GetHashCode all use this captured
      // instance.
      this.Options = deviceController.Options;
      this.VisualObject = simComponent;
    }

    public IDeviceController DeviceController { get; }

    public IDomainObjectList<IOptionDescription> Options { get; }

    public override string SvgIconName => "OptionPackages.svg";

    public override string Name => Resources.AfCatalogsSourceName;

    public override uint Order => 7000;

    /// <summary>
    /// Exposing the options list here makes equality and hashing depend on that list.
    /// </summary>
    public override object OriginalObject => this.Options;

    public override IList<ITag> Tags => new List<ITag>()
    {
      CellDiagram.Implementation.Tag.PredefinedControllerTag,
      CellDiagram.Implementation.Tag.PredefinedOptionPackageTag
    };

    /// <summary>
    /// Whether two group nodes match depends on the options list's own Equals.
    /// </summary>
    public override bool Equals(object obj) => obj is OptionPackagesNode optionPackagesNode && optionPackagesNode.OriginalObject is IDomainObjectList<IOptionDescription> objectToCompare && objectToCompare.Equals(this.Options);

    public override int GetHashCode() => this.OriginalObject.GetHashCode();
  }
}
