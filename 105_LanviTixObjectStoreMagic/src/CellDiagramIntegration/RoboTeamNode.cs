/*
 * Represents a robot team as a cell diagram node that accepts dropped controllers and kinematic
 * machines and connects them to the team. It watches the team's member and name events from
 * construction. OnDeleting and Dispose both detach those events, and deleting the node also
 * removes the team.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.ExtensionMethods;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Implementation.DragDrop;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.ObjectStoreMagic.Properties;
using LanviTix.ProgrammingCore.RoboTeam;
using BelneVel.Atoms.KinematicMachine;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public partial class RoboTeamNode : NodeBase, IRoboTeamNode, INode, IComparable<INode>, IDisposable, IRoboTeamProvider, INamed, IDropTarget
  {
    public RoboTeamNode(IRoboTeam originalObject)
    {
      this.RoboTeam = originalObject;
      // Registered here and unregistered in both OnDeleting and Dispose.
      this.RegisterRoboTeamEvents(true);
    }

    public bool CanDrop(DragDropInfo dragDropInfo)
    {
      // Null drop info or a null item list is rejected. An empty item list passes, because the
      // loop never runs.
      if (dragDropInfo == null || dragDropInfo.DropItems == null)
        return false;
      // Every item must have a drop action and be either a controller node or an active-device
      // node wrapping a kinematic machine. For example, a controller plus a non-kinematic device
      // returns false.
      foreach (DropItem dropItem in dragDropInfo.DropItems)
      {
        if (dropItem.DropAction == DropAction.None)
          return false;
        if (dropItem.Node is IControllerNode)
          continue;
        if (!(dropItem.Node is IActiveDeviceNode activeDeviceNode) || !(activeDeviceNode.ActiveDevice is IKinematicMachine))
          return false;
      }
      return true;
    }

    public void Drop(DragDropInfo dragDropInfo)
    {
      // Does not repeat the CanDrop checks and needs DropItems to be non-null.
      foreach (DropItem dropItem in dragDropInfo.DropItems)
      {
        IControllerNode controllerNode = dropItem.Node as IControllerNode;
        if (controllerNode != null)
        {
          // Each kinematic machine of the controller is connected through its simulation
          // component. Machines without a component are skipped.
          foreach (ISimComponent simComponent in controllerNode.DeviceController.GetKinematicMachines().Select<IKinematicMachine, ISimComponent>(x => Utils.GetSimComponent(x)))
          {
            if (simComponent != null)
              simComponent.ConnectRoboTeam(this.RoboTeam);
          }
        }
        // This check is independent of the controller branch above. An active kinematic device is
        // connected through its own visual object when that object is an ISimComponent.
        if (dropItem.Node is IActiveDeviceNode node && node.ActiveDevice is IKinematicMachine && node.VisualObject is ISimComponent visualObject)
          visualObject.ConnectRoboTeam(this.RoboTeam);
      }
    }

    string INamed.Name
    {
      get => this.RoboTeam.Name;
      // Renaming writes to the team, and a null name is rejected.
      set => this.RoboTeam.Name = value ?? throw new ArgumentNullException(nameof (value));
    }

    public override string Category => Resources.RobotNetworkCategory;

    /// <summary>
    /// Events are detached first, then the team is removed, then base deletion runs.
    /// </summary>
    public override void OnDeleting()
    {
      this.RegisterRoboTeamEvents(false);
      this.RoboTeam.Remove();
      base.OnDeleting();
    }

    public override string SvgIconName => "Gallery\\Custom\\RoboTeam.svg";

    public override bool IsVisibilityIconVisible => false;

    public override bool IsLockPadIconVisible => false;

    public override bool IsRemoveIconVisible => true;

    /// <summary>
    /// OriginalObject always returns RoboTeam, so the result is empty only when RoboTeam is null.
    /// </summary>
    public override string Name => !(this.OriginalObject is IRoboTeam originalObject) ? string.Empty : originalObject.Name;

    public override uint Order => 2000;

    public override object OriginalObject => this.RoboTeam;

    public override IList<ITag> Tags => new List<ITag>()
    {
      CellDiagram.Implementation.Tag.PredefinedControllerTag
    };

    public override IEnumerable<IContextMenuCommand> Actions => this.CreateContextMenu().Concat<IContextMenuCommand>(base.Actions);

    public IRoboTeam RoboTeam { get; }

    public override bool Equals(object obj) => obj is IRoboTeamNode node && node.OriginalObject is IRoboTeam objectToCompare && objectToCompare.Equals(this.RoboTeam);

    public override int GetHashCode() => this.RoboTeam.GetHashCode();

    public override string ToString() => this.Name;

    protected override void Dispose(bool disposing)
    {
      this.RegisterRoboTeamEvents(false);
      base.Dispose(disposing);
    }

    private IEnumerable<IContextMenuCommand> CreateContextMenu()
    {
      // Empty, so Actions yields only the base class's actions.
      return System.Array.Empty<IContextMenuCommand>();
    }

    /// <summary>
    /// Passing true attaches and false detaches the same handler on the three team events, keeping
    /// the two paths symmetric.
    /// </summary>
    private void RegisterRoboTeamEvents(bool register)
    {
      if (register)
      {
        this.RoboTeam.MemberAdded += new EventHandler<NetworkMemberEventArgs>(this.OnRoboTeamChanged);
        this.RoboTeam.MemberRemoved += new EventHandler<NetworkMemberEventArgs>(this.OnRoboTeamChanged);
        this.RoboTeam.NameChanged += new EventHandler(this.OnRoboTeamChanged);
      }
      else
      {
        this.RoboTeam.MemberAdded -= new EventHandler<NetworkMemberEventArgs>(this.OnRoboTeamChanged);
        this.RoboTeam.MemberRemoved -= new EventHandler<NetworkMemberEventArgs>(this.OnRoboTeamChanged);
        this.RoboTeam.NameChanged -= new EventHandler(this.OnRoboTeamChanged);
      }
    }
  }
}
