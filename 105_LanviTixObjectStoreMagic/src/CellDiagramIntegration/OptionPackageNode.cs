/*
 * Represents one option package of a device controller as a cell diagram node. It has no visual
 * object, and its label combines the option's display name with a three-part version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public sealed class OptionPackageNode : NodeBase, IOptionPackageNode, INamed
  {
    public OptionPackageNode(IDeviceController deviceController, IOptionDescription option)
    {
      this.DeviceController = deviceController;
      this.Option = option;
      this.VisualObject = null;
    }

    public IDeviceController DeviceController { get; }

    public IOptionDescription Option { get; }

    string INamed.Name
    {
      get => this.Name;
      // INamed can read the name, but renaming always throws.
      set => throw new NotSupportedException("Setting name is not supported.");
    }

    public override string Name
    {
      get
      {
        // MinVersion is used when Version is null, so at least one of the two must be set. For
        // example, an option with display name "Base", no Version and MinVersion 1.2.3 is labeled
        // "Base (V1.2.3)". The revision part is never shown.
        Version version = this.Option.Version != null ? this.Option.Version : this.Option.MinVersion;
        return string.Format("{0} (V{1}.{2}.{3})", this.Option.DisplayName, version.Major, version.Minor, version.Build);
      }
    }

    /// <summary>
    /// Uses the same Order value as the OptionPackagesNode group.
    /// </summary>
    public override uint Order => 7000;

    public override object OriginalObject => this.Option;

    public override IList<ITag> Tags => new List<ITag>()
    {
      CellDiagram.Implementation.Tag.PredefinedControllerTag,
      CellDiagram.Implementation.Tag.PredefinedOptionPackageTag
    };

    /// <summary>
    /// Equality compares only the option, not the controller. Two nodes for an equal option under
    /// different controllers are therefore equal.
    /// </summary>
    public override bool Equals(object obj) => obj is OptionPackageNode optionPackageNode && optionPackageNode.OriginalObject is IOptionDescription objectToCompare && objectToCompare.Equals(this.Option);

    public override int GetHashCode() => this.OriginalObject.GetHashCode();
  }
}
