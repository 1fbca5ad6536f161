/*
 * Paste command for the tree views. It is available whenever the structure provider's solution is
 * open. Document views paste through their provider directly. Other views run DoExecute inside the
 * base transaction, which adds the system clipboard's data object to the selected node when the
 * node accepts it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.Components;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.StructureProviders;

namespace BelneVel.TreeViews.EditCommands
{
  internal class EditPasteCommand : EditBaseCommand
  {
    public EditPasteCommand(ISite site)
      : base(site, "Edit.Paste")
    {
    }

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      try
      {
        // Any exception, for example when no solution view exists and the control is null, makes
        // the command unavailable.
        return StructureViewControl.StructureProvider.ObjectStore.Solution.IsOpen ? CommandStates.Available : CommandStates.None;
      }
      catch (System.Exception)
      {
        return CommandStates.None;
      }
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      if (this.StructureViewControl.StructureProvider is DocumentViewProvider)
      {
        this.StructureViewControl.StructureProvider.Paste();
      }
      else
      {
        base.OnExecute(context, parameters);
      }
    }

    protected override void DoExecute(object context, params object[] parameters)
    {
      LandaliaTreeBaseNode selection = this.GetSelectedLandaliaTreeBaseNode();
      if (selection == null)
        return;

      var dataObject = Clipboard.GetDataObject();
      if (dataObject == null)
        return;

      // The same index of -1 is passed to both the check and the add, so the node decides with the
      // values it will receive.
      if (selection.CanAdd(dataObject, -1))
        selection.Add(dataObject, -1);
    }
  }
}
