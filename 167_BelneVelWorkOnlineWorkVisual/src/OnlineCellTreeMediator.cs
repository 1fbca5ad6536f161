/*
 * Keeps the repository tree in step with the controllers checked in the online cell tree and with
 * the devices the device watcher reports. Checking a controller highlights the loaded repository
 * bound to it or, if none is, adds a placeholder unloaded node for it; unchecking clears the
 * highlight or removes that placeholder. Device events and repository add/delete events go through
 * the same add/highlight and remove/unhighlight helpers. Handlers that arrive on another thread
 * are re-invoked on a dispatcher before they touch the tree. Run must be called after the tree's
 * DataContext is set, or the checked-item and repository hooks are never attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.CoreUtil.Windows;
using BelneVel.Online;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.WorkOnlineWorkVisual.ViewModel;

namespace BelneVel.WorkOnlineWorkVisual
{
  public class OnlineCellTreeMediator
  {
    private readonly IOnlineCellTree onlineCellTree;
    private readonly IOnlineDevices onlineDevices;
    private readonly RepositoryTreeView repositoryTree;
    /// <summary>
    /// Captured from the tree view at construction; the checked-item and device handlers compare
    /// against it to decide whether to re-invoke themselves.
    /// </summary>
    private readonly Dispatcher dispatcher;

    public OnlineCellTreeMediator(RepositoryTreeView repositoryTree, IOnlineCellTree onlineCellTree, IOnlineDevices onlineDevices)
    {
      this.repositoryTree = repositoryTree;
      this.onlineCellTree = onlineCellTree;
      this.onlineDevices = onlineDevices;
      this.dispatcher = repositoryTree.Dispatcher;
    }

    /// <summary>
    /// Each call adds another set of handlers, so calling it twice makes every event run twice. The
    /// device watcher hook is attached even without a repositories view model; OnDevicesChanged
    /// checks for that case itself.
    /// </summary>
    public void Run()
    {
      if (this.Repositories != null)
      {
        this.onlineCellTree.CheckedItemsChanged += new EventHandler<CheckedChangedEventArgs>(this.OnCheckedItemsChanged);
        this.Repositories.RepositoryManager.RepositoryDeleted += (s, e) => this.RefreshOnlineNodes();
        this.Repositories.RepositoryManager.RepositoryAdded += (s, e) => this.RefreshOnlineNodes();
      }
      this.onlineDevices.AllDeviceWatcher.DevicesChangedEvent += new EventHandler<DevicesChangedEventArgs>(this.OnDevicesChanged);
    }

    private RepositoriesViewModel Repositories
    {
      get
      {
        return this.repositoryTree.DataContext as RepositoriesViewModel;
      }
    }

    /// <summary>
    /// The result is cached in the node's Tag. With no connection manager service, an empty string
    /// is cached so later calls skip the service lookup. With no active KrcConnectionTarget, Tag
    /// stays null and the lookup runs again on the next call.
    /// </summary>
    private static string GetControllerId(RepositoryViewModel nodeViewModel)
    {
      if (nodeViewModel.Tag == null)
      {
        var connectonManager = nodeViewModel.FileRepository.GetService(typeof(IConnectionManager)) as IConnectionManager;
        if (connectonManager == null)
          {
            nodeViewModel.Tag = string.Empty;
            return null;
          }
        var onlineConnectionTarget = connectonManager.GetActiveConnectionTarget() as KrcConnectionTarget;
        if (onlineConnectionTarget != null)
        {
          nodeViewModel.Tag = onlineConnectionTarget.Id;
        }
      }

      if (nodeViewModel.Tag != null)
      {
        return nodeViewModel.Tag.ToString();
      }
      return null;
    }

    /// <summary>
    /// object.Equals is used, so two null ids count as a match and no exception is thrown for null.
    /// </summary>
    private static bool TryHighlight(RepositoryViewModel repositoryNode, string controllerId)
    {
      if (Equals(GetControllerId(repositoryNode), controllerId))
      {
        repositoryNode.IsHighlighted = true;
        return true;
      }
      return false;
    }

    /// <summary>
    /// A device that appears is shown only if a checked controller item in the cell tree has the
    /// same device id; unchecked devices are ignored.
    /// </summary>
    private void AddIfIsChecked(FullDeviceInfo deviceInfo)
    {
      if (this.onlineCellTree.GetCheckedItems<IControllerTreeItem>().Any(t => t.DeviceInfo != null && t.DeviceInfo.Id != null && t.DeviceInfo.Id.Equals(deviceInfo.Id)))
      {
        this.AddOrHighlightNode(deviceInfo);
      }
    }

    /// <summary>
    /// Stops at the first match. An unloaded node already present for this device id means nothing
    /// is added twice, and a loaded repository whose controller id matches is highlighted instead
    /// of getting a placeholder. A new UnloadedRepositoryViewModel is created only when no child
    /// matches, and it is added to Children through TheApplication.Synchronize.
    /// </summary>
    private void AddOrHighlightNode(FullDeviceInfo deviceInfo)
    {
      RepositoriesViewModel repositoriesViewModel = this.Repositories;
      // The loop runs over an array copy of Children rather than the live collection.
      foreach (NodeViewModel nodeViewModel in repositoriesViewModel.Children.ToArray())
      {
        UnloadedRepositoryViewModel unloadedRepositoryViewModel = nodeViewModel as UnloadedRepositoryViewModel;
        if (unloadedRepositoryViewModel != null && unloadedRepositoryViewModel.DeviceInfo != null && unloadedRepositoryViewModel.DeviceInfo.Id != null && unloadedRepositoryViewModel.DeviceInfo.Id.Equals(deviceInfo.Id))
        {
          return;
        }
        var repositoryViewModel = nodeViewModel as RepositoryViewModel;
        if (repositoryViewModel != null && TryHighlight(repositoryViewModel, deviceInfo.Id))
        {
          return;
        }
      }
      var childRepositoryViewModel = new UnloadedRepositoryViewModel(repositoriesViewModel, repositoriesViewModel.Dispatcher, deviceInfo);
      TheApplication.Synchronize<UnloadedRepositoryViewModel>(repositoriesViewModel.Children.Add, childRepositoryViewModel);
    }

    /// <summary>
    /// Returns the first loaded repository whose cached controller id equals the device id, or
    /// null; unloaded nodes are skipped by OfType.
    /// </summary>
    private RepositoryViewModel FindRepositoryNode(FullDeviceInfo deviceInfo)
    {
      foreach (RepositoryViewModel repository in this.Repositories.Children.OfType<RepositoryViewModel>())
      {
        if (object.Equals(GetControllerId(repository), deviceInfo.Id))
        {
          return repository;
        }
      }
      return null;
    }

    private void OnCheckedItemsChanged(object sender, CheckedChangedEventArgs e)
    {
      if (!this.dispatcher.CheckAccess())
      {
        // Invoke is synchronous, so the caller waits until the handler has run on the dispatcher
        // thread.
        this.dispatcher.Invoke(new Action<object, CheckedChangedEventArgs>(this.OnCheckedItemsChanged), sender, e);
      }
      else
      {
        var controllerTreeItem = e.Item as IControllerTreeItem;
        if (controllerTreeItem == null)
          return;
        // Change types other than Checked and Unchecked are ignored.
        if (e.ChangedType == CheckedChangedType.Checked)
          this.AddOrHighlightNode(controllerTreeItem.DeviceInfo);
        else if (e.ChangedType == CheckedChangedType.Unchecked)
          this.RemoveOrUnhighlightNode(controllerTreeItem.DeviceInfo);
      }
    }

    private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
    {
      if (!this.dispatcher.CheckAccess())
      {
        this.dispatcher.Invoke(new Action<object, DevicesChangedEventArgs>(this.OnDevicesChanged), sender, e);
      }
      else
      {
        if (this.Repositories == null)
        {
          return;
        }
        if (e.Device != null)
        {
          if (e.ChangeType == RepositoryChangeType.Removed)
          {
            this.RemoveOrUnhighlightNode(e.Device);
          }
          if (e.ChangeType == RepositoryChangeType.Added)
          {
            this.AddIfIsChecked(e.Device);
          }
        }
        // Cleared is checked whether or not e.Device is set. It removes only the unloaded
        // placeholders, and highlighted loaded repositories keep their state.
        if (e.ChangeType == RepositoryChangeType.Cleared)
        {
          this.RemoveNodeAll();
        }
      }
    }

    /// <summary>
    /// Rebuilds all placeholders from scratch after a repository is added or deleted, because a new
    /// repository may now own a checked controller. Old unloaded nodes are removed and disposed,
    /// then each checked item goes through AddOrHighlightNode again.
    /// </summary>
    private void RefreshOnlineNodes()
    {
      if (DispatcherProxy.Current.CheckAccess())
      {
        foreach (var node in this.Repositories.Children.OfType<UnloadedRepositoryViewModel>().ToList())
        {
          this.Repositories.Children.Remove(node);
          node.Dispose();
        }
        var checkedNodes = this.onlineCellTree.GetCheckedItems<IControllerTreeItem>();
        foreach (IControllerTreeItem controllerTreeItem in checkedNodes)
        {
          this.AddOrHighlightNode(controllerTreeItem.DeviceInfo);
        }
      }
      else
      {
        DispatcherProxy.Current.Invoke(new Action(this.RefreshOnlineNodes));
      }
    }

    private void RemoveNode(NodeViewModel treeNode)
    {
      this.Repositories.Children.Remove(treeNode);
    }

    private void RemoveNodeAll()
    {
      foreach (var node in this.Repositories.Children.OfType<UnloadedRepositoryViewModel>().ToArray())
      {
        TheApplication.Synchronize<UnloadedRepositoryViewModel>(this.RemoveNode, node);
      }
    }

    /// <summary>
    /// A loaded repository for the device is only unhighlighted, never removed. Without one, every
    /// unloaded node with the same device id is removed.
    /// </summary>
    private void RemoveOrUnhighlightNode(FullDeviceInfo deviceInfo)
    {
      RepositoryViewModel repositoryViewModel = this.FindRepositoryNode(deviceInfo);
      if (repositoryViewModel != null)
      {
        repositoryViewModel.IsHighlighted = false;
      }
      else
      {
        foreach (object unloadedRepository in this.Repositories.Children.OfType<UnloadedRepositoryViewModel>().Where(l => l.DeviceInfo.Id.Equals(deviceInfo.Id)).ToArray())
        {
          TheApplication.Synchronize<UnloadedRepositoryViewModel>(this.RemoveNode, (UnloadedRepositoryViewModel)unloadedRepository);
        }
      }
    }
  }
}
