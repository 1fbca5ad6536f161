/*
 * Wraps a device controller as a cell diagram node and links it, on first use, to the simulation
 * component found by the controller's name. The constructor subscribes to the controller's
 * property changes and to its options list. The first read of VisualObject that finds a component
 * also subscribes to that component's Name and Category properties. Dispose detaches every one of
 * these handlers. The node's name, icons and context menu are taken from the component when one is
 * found and from the controller otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Caliburn.Micro;
using LanviTix.CellDiagram.Extension;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.ObjectStoreMagic.CellDiagramIntegration.Command;
using LanviTix.ObjectStoreMagic.Properties;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public partial class ControllerNode : NodeBase, IControllerNode, INode, IComparable<INode>, IDisposable
  {
    private ISimComponent simComponent;
    /// <summary>
    /// Kept from the constructor so that Dispose detaches from the same list instance that the
    /// constructor subscribed to.
    /// </summary>
    private readonly IDomainObjectList<IOptionDescription> deviceControllerOptions;

    public ControllerNode(IDeviceController originalObject)
    {
      this.DeviceController = originalObject;
      this.DeviceController.PropertyChanged += new PropertyChangedEventHandler(this.DeviceControllerOnObjectChanged);
      this.deviceControllerOptions = this.DeviceController.Options;
      this.deviceControllerOptions.ListChanged += new ListChangedEventHandler(this.OptionsListChanged);
    }

    public override IVisualObject VisualObject
    {
      get
      {
        // While no component has been found, every read repeats the lookup. The property handlers
        // are attached only on the read that first finds a component, so they are never attached
        // twice.
        if (this.simComponent == null)
        {
          this.simComponent = this.FindSimComponent();
          if (this.simComponent != null)
          {
            this.simComponent.GetProperty("Name").PropertyChanged += new PropertyChangedEventHandler(this.SimComponent_OnPropertyContainerChanged);
            this.simComponent.GetProperty("Category").PropertyChanged += new PropertyChangedEventHandler(this.SimComponent_OnPropertyContainerChanged);
          }
        }
        return this.simComponent;
      }
    }

    public override bool IsVisibilityIconVisible => true;

    public override bool IsLockPadIconVisible => true;

    public override bool IsRemoveIconVisible => true;

    /// <summary>
    /// Returns null when no simulation component exists for this controller.
    /// </summary>
    public override Bitmap IconBitmap => (this.VisualObject as ISimComponent)?.ComponentMetadata.IconBitmap;

    public override Bitmap PreviewBitmap => (this.VisualObject as ISimComponent)?.ComponentMetadata.PreviewBitmap;

    public override string Name
    {
      get
      {
        // A component that has become invalid is ignored, and the name falls back to the
        // controller's display name.
        if (this.VisualObject != null && this.VisualObject.IsValid)
          return this.VisualObject.Name;
        // OriginalObject always returns DeviceController, so this yields an empty string only when
        // DeviceController is null.
        return !(this.OriginalObject is IDeviceController originalObject) ? string.Empty : originalObject.DisplayName;
      }
    }

    public override uint Order => 2000;

    public override object OriginalObject => this.DeviceController;

    /// <summary>
    /// Each read builds a new list holding only the predefined controller tag.
    /// </summary>
    public override IList<ITag> Tags => new List<ITag>()
    {
      CellDiagram.Implementation.Tag.PredefinedControllerTag
    };

    public IDeviceController DeviceController { get; }

    /// <summary>
    /// The two controller commands come first, followed by whatever the base class provides.
    /// </summary>
    public override IEnumerable<IContextMenuCommand> Actions => this.CreateContextMenu().Concat<IContextMenuCommand>(base.Actions);

    /// <summary>
    /// Any IControllerNode wrapping an equal controller counts as equal, not only a ControllerNode.
    /// GetHashCode also uses the controller, so the two stay consistent.
    /// </summary>
    public override bool Equals(object obj) => obj is IControllerNode node && node.OriginalObject is IDeviceController objectToCompare && objectToCompare.Equals(this.DeviceController);

    public override int GetHashCode() => this.DeviceController.GetHashCode();

    public override string ToString() => this.Name;

    protected override void Dispose(bool disposing)
    {
      // If VisualObject was never read, or no component was found, there are no component handlers
      // to remove.
      if (this.simComponent != null)
      {
        this.simComponent.GetProperty("Name").PropertyChanged -= new PropertyChangedEventHandler(this.SimComponent_OnPropertyContainerChanged);
        this.simComponent.GetProperty("Category").PropertyChanged -= new PropertyChangedEventHandler(this.SimComponent_OnPropertyContainerChanged);
      }
      this.deviceControllerOptions.ListChanged -= new ListChangedEventHandler(this.OptionsListChanged);
      this.DeviceController.PropertyChanged -= new PropertyChangedEventHandler(this.DeviceControllerOnObjectChanged);
      base.Dispose(disposing);
    }

    private IEnumerable<IContextMenuCommand> CreateContextMenu()
    {
      // Commands are built lazily on each enumeration. Each lambda creates a fresh command object
      // only when it is invoked.
      yield return new ContextMenuCommand(() => new SetSelectedControllerAndActivateCommand().SetSelectedControllerAndActivate(this.DeviceController), "SetSelectedControllerAndActivate", Resources.ActivateController, string.Empty, true);
      yield return new ContextMenuCommand(() => new OpenIoMappingCommand().OpenIoMapping(this.GetRobotNameAsProperty(this.DeviceController)), "OpenIOMapping", Resources.OpenIOMapping, string.Empty, true);
    }

    /// <summary>
    /// Looks up the robot component by the controller's Name and returns that component's Name
    /// property.
    /// </summary>
    private IProperty GetRobotNameAsProperty(IDeviceController deviceController) => IoC.Get<IApplication>().GetSimRobotComponent(deviceController.Name).GetProperty("Name");

    private ISimComponent FindSimComponent() => SimComponentUtil.GetSimComponentForController(IoC.Get<IApplication>(), this.DeviceController.Name);
  }
}
