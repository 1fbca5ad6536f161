/*
 * Copy command for the tree views. It is available when a tree node is selected and either the
 * document view provider or, in other views, the node itself allows copying. Execution does not go
 * through the base transaction wrapper. In a document view the selected files go straight to the
 * clipboard. In other views the clipboard is cleared and the node is copied inside this command's
 * own transaction.
 */
using System;
using System.ComponentModel;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.Commands;
using BelneVel.CoreUtil.Logging;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.StructureProviders;

namespace BelneVel.TreeViews.EditCommands
{
  internal class EditCopyCommand : EditBaseCommand
  {
    public EditCopyCommand(ISite site)
      : base(site, "Edit.Copy")
    {
    }

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      LandaliaTreeBaseNode selection = this.GetSelectedLandaliaTreeBaseNode();
      if (selection == null)
      {
        return CommandStates.None;
      }

      if (this.StructureViewControl.StructureProvider is DocumentViewProvider)
      {
        if (!this.StructureViewControl.StructureProvider.CanCopy())
          return CommandStates.None;

        return CommandStates.Available;
      }
      
      if (!selection.CanCopy())
        return CommandStates.None;

      return CommandStates.Available;
    }

    protected override void DoExecute(object context, params object[] parameters)
    {
      // will not called because the OnExecute method
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      var docProvider = this.StructureViewControl.StructureProvider as DocumentViewProvider;
      if (docProvider != null)
      {
        // copy the selected file to the clipboard.
        docProvider.CopySelectedFilesToClipboard(this.OriginalName);
        return;
      }

      LandaliaTreeBaseNode selection = this.GetSelectedLandaliaTreeBaseNode();
      if (selection == null || !selection.CanCopy())
        return;

      // The clipboard is emptied before, and outside, the transaction.
      this.ClearClipboard();
      bool transactionStarted = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf(this.OriginalName);
      try
      {
        selection.Copy();

        this.ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
        // Rethrown only when this call opened the transaction; inside an enclosing one the failure
        // is logged and ends here.
        if (transactionStarted)
          throw;
      }
    }
  }
}
