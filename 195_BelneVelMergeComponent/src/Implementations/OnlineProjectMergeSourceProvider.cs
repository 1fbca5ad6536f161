/*
 * Offers a project version stored on the online controller as a merge source. The view and the
 * provider share one lazily created ProjectDownloaderViewModel, so the project picked in
 * OnlineProjectSelectionView decides whether CanProvideSource is true and what ProvideSource
 * downloads. ProvideSource reports progress, downloads the selected version and pairs it with a
 * strategy that picks controllers by the solution's last activated device. Dispose releases the
 * view model, which deletes the downloaded files.
 */
using System;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent.Properties;
using BelneVel.MergeComponent.View;
using BelneVel.Online;

namespace BelneVel.MergeComponent.Implementations
{
  internal class OnlineProjectMergeSourceProvider : NotifyPropertyChanged, IMergeSourceProvider, IDisposable, IViewProvider
  {
    private readonly IMergeWorkflow mergeWorkflow;
    private readonly IOnlineDevices onlineDevices;
    private readonly IMergeProgress progress;
    private readonly IDeviceController targetController;
    private bool disposed;
    private ProjectDownloaderViewModel downloaderViewModel;

    public OnlineProjectMergeSourceProvider(IDeviceController targetController, IOnlineDevices onlineDevices, [NotNull] IMergeProgress progress, [NotNull] IMergeWorkflow mergeWorkflow)
    {
      if (progress == null)
        throw new ArgumentNullException("progress");

      if (mergeWorkflow == null)
        throw new ArgumentNullException("mergeWorkflow");

      // targetController and onlineDevices are not checked here; they are first used when the view
      // model is created.
      this.targetController = targetController;
      this.onlineDevices = onlineDevices;
      this.progress = progress;
      this.mergeWorkflow = mergeWorkflow;
    }
    
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public string DisplayName
    {
      get { return Resources.MatchingOnlineProject; }
    }

    public void Activate()
    {
    }

    public object ProvideSource()
    {
      this.progress.Update(Resources.DownloadingProject);
      return new SourceData(this.ViewModel.DownloadProjectVersionFromController(), new OnlineControllerSelectionStrategy());
    }

    public bool CanProvideSource()
    {
      return this.ViewModel.CanDownload;
    }

    public FrameworkElement GetView()
    {
      return new OnlineProjectSelectionView(this.mergeWorkflow)
      {
        DataContext = this.ViewModel
      };
    }

    private ProjectDownloaderViewModel ViewModel
    {
      // Created on first use, and its construction already contacts the device to load its
      // projects.
      get { return this.downloaderViewModel ?? (this.downloaderViewModel = new ProjectDownloaderViewModel(targetController, this.onlineDevices)); }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        // Only a view model that was actually created is disposed; a provider that was never shown
        // or asked holds nothing to release.
        if (disposing)
          this.downloaderViewModel?.Dispose();
      }

      this.disposed = true;
    }
  }
}
