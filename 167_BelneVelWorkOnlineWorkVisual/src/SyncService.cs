/*
 * Starts file downloads from a repository in the background and exposes start and finish events
 * for downloads and uploads. RequestDownload resolves the repository and its ISyncManager on the
 * caller's thread, then runs the refresh through a delegate's BeginInvoke. On completion,
 * OnDownloaded calls EndInvoke and logs any exception from the worker. The Canceled helpers raise
 * a Starting event with a fresh CancelEventArgs and report whether any handler set Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization;

namespace BelneVel.WorkOnlineWorkVisual
{
  public class SyncService : ISyncService
  {
    private readonly IRepositoryManager repositoryManager;
    private IOutputWindow logger;

    public SyncService(IRepositoryManager repositoryManager)
    {
      this.repositoryManager = repositoryManager;
    }

    public event EventHandler<CancelEventArgs> DownloadStarting;

    public event EventHandler<SynchronizationEventArgs> DownloadFinished;
    public event EventHandler<SynchronizationEventArgs> UploadFinished;
    public event EventHandler<CancelEventArgs> UploadStarting;

    internal IOutputWindow TraceLogger
    {
      get
      {
        // Created on first use and reused afterwards.
        return logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));
      }
    }

    public void RequestDownload(string path)
    {
      var repository = repositoryManager.GetRepository(path);

      if (repository == null)
      {
        throw new ArgumentOutOfRangeException(nameof(path), @"The given path is not in a repository");
      }

      var syncManager = (ISyncManager)repository.GetService(typeof(ISyncManager));
      if (syncManager == null)
      {
        throw new InvalidOperationException(string.Format("The repository {0} does not have an ISyncManager service", repository.Name));
      }
      var file = repository.GetFile(path);
      var asyncDelegate = new Action<ISyncManager, IFile>(BeginDownload);
      // The delegate itself is passed as the async state so that OnDownloaded can call EndInvoke
      // on it.
      asyncDelegate.BeginInvoke(syncManager, file, OnDownloaded, asyncDelegate);
    }

    /// <summary>
    /// Returns false when no handler is attached. Otherwise it returns true if any handler set
    /// Cancel.
    /// </summary>
    internal bool DownloadCanceled()
    {
      var arg = new CancelEventArgs();
      RaiseDownloadStarting(arg);
      return arg.Cancel;
    }

    protected virtual void RaiseDownloadStarting(CancelEventArgs e)
    {
      // The event is copied to a local so that an unsubscribe between the null check and the call
      // cannot leave a null delegate.
      var evt = DownloadStarting;
      if (evt != null)
      {
        evt(this, e);
      }
    }

    internal void RaiseDownloadFinished(SynchronizationEventArgs e)
    {
      var evt = DownloadFinished;
      if (evt != null)
      {
        evt(this, e);
      }
    }

    internal void RaiseUploadFinished(SynchronizationEventArgs e)
    {
      var evt = UploadFinished;
      if (evt != null)
      {
        evt(this, e);
      }
    }

    internal void RaiseUploadStarting(CancelEventArgs e)
    {
      var evt = UploadStarting;
      if (evt != null)
      {
        evt(this, e);
      }
    }

    internal bool UploadCanceled()
    {
      var arg = new CancelEventArgs();
      RaiseUploadStarting(arg);
      return arg.Cancel;
    }

    /// <summary>
    /// Runs on the background thread, so DownloadFinished handlers are called off the caller's
    /// thread. The single element is marked successful exactly when the refreshed file has no
    /// Error.
    /// </summary>
    private void BeginDownload(ISyncManager syncManager, IFile file)
    {
      var syncFile = syncManager.RefreshFile(file.Repository, file);
      var downloadedItem = new SyncElement
      {
        LocalPath = file.FullPath,
        Successfull = (syncFile.Error == null),
        Type = ElementType.File
      };
      RaiseDownloadFinished(new SynchronizationEventArgs(file.Repository) { Elements = new List<SyncElement> { downloadedItem } });
    }

    private void OnDownloaded(IAsyncResult ar)
    {
      var asyncDelegate = ar.AsyncState as Action<ISyncManager, IFile>;
      if (asyncDelegate != null)
      {
        try
        {
          // EndInvoke rethrows any exception thrown inside BeginDownload; here it is written to
          // the trace log instead of being lost.
          asyncDelegate.EndInvoke(ar);
        }
        catch (Exception exception)
        {
          this.TraceLogger.Error(exception.ToString());
        }
      }
    }
  }
}
