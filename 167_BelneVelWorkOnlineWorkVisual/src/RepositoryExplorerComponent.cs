/*
 * Hosts the repository explorer tree in an ElementHost so it can sit in a control bar, and passes
 * on the path information the tree container reports. Initialize looks up the main visual
 * component through the component framework and uses the container it returns as the hosted child.
 * It also listens for workspace loads and marks the tree available only in the administration
 * workspace. Before the container exists, the path members return empty defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms.Integration;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using IFilePathProvider = BelneVel.WorkOnline.Contracts.IFilePathProvider;

namespace BelneVel.WorkOnlineWorkVisual
{
  public class RepositoryExplorerComponent : ElementHost, IControlBarControl, IFilePathProvider
  {
    private WorkOnlineWorkVisualComponent mainComponent;

    private RepositoryTreeView repositoryTree;
    private RepositoryTreeContainer repositoryTreeContainer;
    
    /// <summary>
    /// The WorkspaceLoaded subscription is made even when the main component could not be found. In
    /// that case OnWorkspaceLoaded returns early because MainComponent is null.
    /// </summary>
    public void Initialize()
    {
      if (TryInitializeLeadingComponent())
      {
        repositoryTreeContainer = this.MainComponent.InitializeRepositoryExplorer();
        Child = repositoryTreeContainer;
      }
      var workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;
      if (workspaceManagement != null)
      {
        workspaceManagement.WorkspaceLoaded += OnWorkspaceLoaded;
      }
    }

    public int Count
    {
      get
      {
        if (repositoryTreeContainer == null)
        {
          return 0;
        }
        return repositoryTreeContainer.Count;
      }
    }

    public string Path
    {
      get
      {
        if (repositoryTreeContainer == null)
        {
          return null;
        }
        return repositoryTreeContainer.Path;
      }
    }

    public IList<string> Paths
    {
      get
      {
        if (repositoryTreeContainer == null)
        {
          return new string[] { };
        }
        return repositoryTreeContainer.Paths;
      }
    }

    public WorkOnlineWorkVisualComponent MainComponent
    {
      get
      {
        return this.mainComponent;
      }
    }

    /// <summary>
    /// Resolved lazily and then cached, so it needs MainComponent to be set on first access.
    /// </summary>
    public RepositoryTreeView RepositoryTree
    {
      get
      {
        return repositoryTree ?? (repositoryTree = this.MainComponent.RepositoryTreeContainer.RepositoryTree);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        var workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement;
        if (workspaceManagement != null)
        {
          workspaceManagement.WorkspaceLoaded -= OnWorkspaceLoaded;
        }
        // Clearing the reference makes later workspace events a no-op, because OnWorkspaceLoaded
        // returns when MainComponent is null.
        mainComponent = null;
      }

      base.Dispose(disposing);
    }

    private void OnWorkspaceLoaded(object sender, WorkspaceEventArgs e)
    {
      if (e.Workspace == null || this.MainComponent == null)
      {
        return;
      }
      // String.Equals is ordinal and case-sensitive, so only the exact name
      // "WorkspaceAdministration" makes the tree available; any other workspace hides it.
      if (e.Workspace.SystemName.Equals("WorkspaceAdministration"))
      {
        this.MainComponent.RepositoryTreeContainer.IsAvailable = true;
      }
      else
      {
        this.MainComponent.RepositoryTreeContainer.IsAvailable = false;
      }
    }

    /// <summary>
    /// Returns true straight away once the component is cached. Otherwise it requires an
    /// IRepositoryManager service to be present before asking the framework for the component by
    /// name. Any exception during lookup is logged and yields false.
    /// </summary>
    private bool TryInitializeLeadingComponent()
    {
      if (mainComponent != null)
      {
        return true;
      }
      var componentFramework = this.GetService(typeof(ISyritiaComponentFramework)) as ISyritiaComponentFramework;
      try
      {
        var repositoryManager = this.GetService(typeof(IRepositoryManager)) as IRepositoryManager;
        if (repositoryManager == null)
        {
          return false;
        }

        if (componentFramework != null)
        {
          mainComponent = componentFramework.GetComponent(@"BelneVel.WorkOnlineWorkVisual.WorkOnlineWorkVisualComponent") as WorkOnlineWorkVisualComponent;
        }
        return this.MainComponent != null;
      }
      catch (Exception exception)
      {
        DebugLogger.WriteError(exception);
      }
      return false;
    }
  }
}
