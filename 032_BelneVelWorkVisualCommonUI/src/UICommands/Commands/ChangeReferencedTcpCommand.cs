/*
 * Lets the user point a TCP reference at a tool TCP of another physical object. Execute stores the
 * reference and the target, and DoExecute validates both. DoExecute then offers the target's tool
 * TCPs, plus a create-new entry, in a dialog and assigns the result to the reference. Cancelling
 * the dialog leaves the reference untouched.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.WorkVisualCommonUI.UICommands.Dialogs;
using BelneVel.AFApplicationCore;
using System.Linq;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  ///<summary>
  /// Command which changes a reference to a TCP to another target object.
  ///</summary>
  public class ChangeReferencedTcpCommand : UICommand, IChangeReferencedTcpCommand
  {
    /// <summary>Initializes a new instance of the ChangeReferencedTcpCommand class.</summary>
    public ChangeReferencedTcpCommand(IObjectStore objectStore)
      : base(objectStore)
    {}

    [CanBeNull]
    public IPhysicalObject NewTargetObject { get; set; }

    [CanBeNull]
    public ITcpReference TcpReferenceToChange { get; set; }

    /// <summary>
    /// Both properties also have public setters, so a caller may set them directly and then call
    /// the parameterless Execute.
    /// </summary>
    public void Execute([NotNull] ITcpReference referenceToChange, IPhysicalObject newTarget)
    {
      TcpReferenceToChange = referenceToChange;
      NewTargetObject = newTarget;
      Execute();
    }

    protected override void DoExecute()
    {
      if(TcpReferenceToChange == null)
        throw new System.InvalidOperationException("TcpReferenceToChange must be set");
      if(NewTargetObject == null)
        throw new System.InvalidOperationException("NewTargetObject must be set");

      var dialog = new ChooseTcpDialog(NewTargetObject);
      // A null from ShowWpfDialog counts as cancel.
      if(TheApplication.ShowWpfDialog(dialog) ?? false)
      {
        // The dialog's create-new entry carries no existing TCP, so choosing it makes ChoosenTcp
        // null and triggers CreateNewTcp.
        var tcp = dialog.ChoosenTcp ?? CreateNewTcp();
        TcpReferenceToChange.Tcp = tcp;
      }
    }

    private IGeometricTcp CreateNewTcp()
    { 
      // The name starts with "TCP " and is made unique against the default names of the target's
      // existing tool TCPs.
      string tcpName = NewTargetObject.ToolsTcp.Select(t => t.DefaultName()).GetUniqueName("TCP ");
      var domainObject = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricTcp), tcpName) as IGeometricTcp;
      domainObject.SetDefaultName(tcpName);
      // Whatever ToolsTcp.Add returns is what gets assigned to the reference.
      return NewTargetObject.ToolsTcp.Add(domainObject);
    }
  }
}
