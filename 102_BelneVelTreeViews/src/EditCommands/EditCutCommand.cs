/*
 * Cut command for the tree views, with availability decided as for copy but using the CanCut
 * checks. In a document view, OnExecute copies the selected files to the clipboard and then has
 * the provider cut them, without a transaction. In other views it goes through the base class's
 * transaction wrapper to DoExecute, which calls Cut on the selected tree node.
 */
using System;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Commands;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.ObjectStoreUI.Views;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.StructureProviders;

namespace BelneVel.TreeViews.EditCommands
{
  internal class EditCutCommand : EditBaseCommand
  {
    public EditCutCommand(System.ComponentModel.ISite site)
      : base(site, "Edit.Cut")
    {
    }

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      LandaliaTreeBaseNode selection = this.GetSelectedLandaliaTreeBaseNode();
      if (selection == null)
      {
        return CommandStates.None;
      }

      // In a document view, the provider's check decides availability, not the selected node's.
      if (this.StructureViewControl.StructureProvider is DocumentViewProvider)
      {
        if (!this.StructureViewControl.StructureProvider.CanCut())
          return CommandStates.None;

        return CommandStates.Available;
      }

      if (!selection.CanCut())
        return CommandStates.None;

      return CommandStates.Available;
    }

    protected override void DoExecute(object context, params object[] parameters)
    {
      LandaliaTreeBaseNode selection = this.GetSelectedLandaliaTreeBaseNode();
      // The selection is read again at execution time and may be gone by then, in which case
      // nothing is cut.
      if (selection != null)
      {
        selection.Cut();
      }
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      var docProvider = this.StructureViewControl.StructureProvider as DocumentViewProvider;
      // This path runs no transaction and does not clear the clipboard before copying.
      if (docProvider != null)
      {
        // copy the selected file to the clipboard.
        docProvider.CopySelectedFilesToClipboard(this.OriginalName);
        // and cut the file node in the tree view.
        docProvider.Cut();
      }
      else
      {
        // The base OnExecute provides the transaction, rollback and error reporting around
        // DoExecute.
        base.OnExecute(context, parameters);
      }
    }

    private void CopySelectedFiles()
    {
      var selection = this.UIFramework2.SelectedObject as SelectionObject;
      if (selection == null)
        return;

      if (selection.SelectedObjects == null)
      {
        if (selection.SelectedObject == null)
          return;

        this.ObjectStore.ClipboardManager.Copy((IObject)selection.SelectedObject);
        return;
      }

      this.ObjectStore.ClipboardManager.Copy(selection.SelectedObjects.Cast<IObject>().ToArray());
    }

    private void CutFiles()
    {
      this.ClearClipboard();
      bool transactionStarted = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf(this.OriginalName);
      try
      {
        this.CopySelectedFiles();
        this.StructureViewControl.StructureProvider.Cut();
        this.ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
        this.ObjectStore.MessageHandler.WriteError(ex.Message, ex);
        if (transactionStarted)
          throw;
      }
    }
  }
}
