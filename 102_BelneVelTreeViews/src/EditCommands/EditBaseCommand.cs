/*
 * Base class for edit commands. It resolves the object store, UI, services and progress from the
 * site once, at construction, and runs each subclass's DoExecute inside a transaction. OnExecute
 * commits on success. On a general exception it rolls back, logs, reports through the object
 * store's message handler, and rethrows only when this call started the transaction. Helpers let
 * subclasses clear the clipboard and find the tree node behind the current single selection
 * through the solution view's structure provider.
 */
using System;
using System.ComponentModel;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.CoreUtil.Logging;
using BelneVel.TreeViews.Nodes;

namespace BelneVel.TreeViews.EditCommands
{
  internal abstract class EditBaseCommand : Command
  {
    protected readonly MessageLogger Logger = new MessageLogger("General", "BelneVel.TreeViews.Resources");
    private IStructureViewControl structureViewControl;
    private IOutputWindow traceLogger;

    protected EditBaseCommand(ISite site, string originalCommandName)
    {
      this.Site = site;
      // Hard casts: a service that is not registered leaves the property null, while a service of
      // the wrong type throws here.
      this.ObjectStore = (IObjectStore) site.GetService(typeof (IObjectStore));
      this.ObjectStoreUI = (IObjectStoreUI2) site.GetService(typeof (IObjectStoreUI2));
      this.UIFramework2 = (IUIFramework2) site.GetService(typeof (IUIFramework2));
      this.AtomsServices = (AtomsServicesInterfaces.IAtomsServices) site.GetService(typeof (AtomsServicesInterfaces.IAtomsServices));
      this.Progress = (Syritia.Components.IProgress)site.GetService(typeof (Syritia.Components.IProgress));
      this.OriginalName = originalCommandName;
    }

    public IOutputWindow TraceLogger
    {
      get
      {
        // Created on first access and cached for later calls.
        return this.traceLogger ?? (this.traceLogger = OutputWindow.GetInstance("BelneVel.TreeViews"));
      }
    }

    protected AtomsServicesInterfaces.IAtomsServices AtomsServices { get; private set; }

    protected IObjectStore ObjectStore { get; private set; }

    protected IObjectStoreUI2 ObjectStoreUI { get; private set; }

    protected Syritia.Components.IProgress Progress { get; private set; }

    protected ISite Site { get; private set; }

    protected IStructureViewControl  StructureViewControl
    {
      get
      {
        // Looked up on every access. The field only keeps the latest result, and null is returned
        // when there is no solution view frame or its control is not a SolutionView.
        var frame = UIFramework2.ControlBarFrameDictionary["SolutionView"];
        if (frame == null)
          return null;

        var solutionView = ((IFrameworkWindow2)frame).Control as Syritia.ObjectStoreUI.Views.SolutionView;
        this.structureViewControl = solutionView == null ? null : solutionView.StructureViewControl;

        return this.structureViewControl;
      }
    }

    protected IUIFramework2 UIFramework2 { get; private set; }

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      // By default a command is unavailable; subclasses override this to enable themselves.
      return CommandStates.None;
    }

    protected void ClearClipboard()
    {
      this.ObjectStore.ClipboardManager.ClearClipboard();
      // Besides the clipboard manager, the archive of the "clpcat" catalog is emptied when that
      // catalog is a domain root.
      var composite = this.ObjectStore.Solution.Catalogs["clpcat"] as IDomainRoot;
      if (composite != null)
        composite.CustomFileArchive.Clear();
    }

    protected LandaliaTreeBaseNode GetSelectedLandaliaTreeBaseNode()
    {
      // Returns null when nothing or more than one object is selected, when no solution view
      // exists, when the provider maps the selection to no node, or when that node is not a
      // LandaliaTreeBaseNode.
      object selectedObject = this.UIFramework2.GetSingleSelectedObject();
      if (selectedObject == null || StructureViewControl == null)
      {
        return null;
      }
      else
      {
        object nodeObject;
        if (StructureViewControl.StructureProvider.TryGetNodeObject(selectedObject, out nodeObject) == false)
        {
          return null;
        }
      
        return nodeObject as LandaliaTreeBaseNode;
      }      
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      bool transactionStarted = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf(this.OriginalName);
      try
      {
        this.DoExecute(context, parameters);
        this.ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
      }
      catch(TooManyControllersException ex)
      {
        TraceLogger.Error(ex.ToString());
        this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
        this.ObjectStore.MessageHandler.WriteError(ex.Message, ex);
        // When an enclosing transaction was already open, the exception stops here after being
        // reported.
        if (transactionStarted)
          throw;
      }
    }

    protected abstract void DoExecute(object context, params object[] parameters);
  }
}
