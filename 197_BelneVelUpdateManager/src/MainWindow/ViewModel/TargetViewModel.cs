/*
 * Wraps one update target: its TargetConnectionInfo and the IUpdateClient that talks to it. The
 * constructor subscribes to the client's events for connection state and for jobs started,
 * finished and deleted, and forwards each to an empty virtual hook. ConnectionState and
 * HasCredentials are re-raised as property changes for bindings. Visibility sets the client's
 * refresh mode, and Dispose detaches the client events and disposes the client.
 */
namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Collections.Generic;
  using System.ComponentModel;
  using JetBrains.Annotations;
  using CoreUtil.Logging;
  using CoreUtil.Windows;
  using Update.Client;
  using Update.ClientUtils.RolloutManagement;
  using Update.Core;
  using MainWindow.Model;
  using BelneVel.UpdateManager.Contracts;

  public abstract class TargetViewModel : NotifyPropertyChanged, ITarget, IDisposable
  {
    protected readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(TargetViewModel));

    private bool disposed;

    private bool isExpanded;

    private bool isVisible;

    protected TargetViewModel([NotNull] TargetConnectionInfo targetInfo, [NotNull] IUpdateClient updateClient, [NotNull] IViewModelFactory viewModelFactory)
    {
      TargetInfo = targetInfo ?? throw new ArgumentNullException(nameof(targetInfo));
      TargetInfo.PropertyChanged += ConnectionInfoChangedHandler;
      UpdateClient = updateClient ?? throw new ArgumentNullException(nameof(updateClient));
      ViewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));

      // Must come after UpdateClient is assigned, because subscribing reads that property.
      AttachEvents(true);
    }

    [UsedImplicitly]
    public bool HasCredentials
    {
      [ExcludeFromCodeCoverage]
      get { return TargetInfo.HasCredentials; }
    }

    [UsedImplicitly]
    public ConnectionState ConnectionState
    {
      [ExcludeFromCodeCoverage]
      get { return UpdateClient.ConnectionState; }
    }

    public string DisplayName
    {
      get
      {
        if (string.IsNullOrEmpty(TargetInfo.ServerName))
        {
          return TargetInfo.Address;
        }

        return string.Equals(TargetInfo.Address, TargetInfo.ServerName) ? TargetInfo.ServerName : $"{TargetInfo.ServerName} ({TargetInfo.Address})";
      }
    }

    [UsedImplicitly]
    public bool IsExpanded
    {
      get
      {
        return isExpanded;
      }
      set
      {
        if (value == isExpanded)
        {
          return;
        }

        isExpanded = value;
        FirePropertyChanged("IsExpanded");

        //// ReSharper disable once InvertIf
        if (value)
        {
          OnExpanded();
        }
      }
    }

    public bool IsVisible
    {
      [ExcludeFromCodeCoverage]
      get { return isVisible; }
      set
      {
        if (isVisible == value)
        {
          return;
        }

        isVisible = value;
        FirePropertyChanged("IsVisible");
        // The refresh mode is switched before OnRefreshRequired, so subclass refresh logic sees
        // the new mode.
        UpdateRefreshMode();
        OnRefreshRequired();
      }
    }

    public abstract IEnumerable<string> GetFilterableProperties();

    public abstract IEnumerable<string> GetPropertyValue(string propertyName);

    public virtual UpdateJobState? JobState { get; set; }

    public RefreshMode RefreshMode => UpdateClient.RefreshMode;

    public string ServerAddress
    {
      // Both return an empty string instead of null when TargetInfo or its value is missing.
      get { return (TargetInfo != null) && TargetInfo.Address != null ? TargetInfo.Address : string.Empty; }
    }

    public string ServerName
    {
      get { return (TargetInfo != null) && TargetInfo.ServerName != null ? TargetInfo.ServerName : string.Empty; }
    }

    public TargetConnectionInfo TargetInfo { get; }

    [NotNull]
    internal IUpdateClient UpdateClient { get; set; }

    [NotNull]
    protected IViewModelFactory ViewModelFactory { get; }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public virtual void CancelActiveJob()
    {
    }

    public virtual bool CanCancelActiveJob()
    {
      return false;
    }

    protected virtual void Dispose(bool disposing)
    {
      // Cleanup runs at most once and only for an explicit dispose. The flag is set in both cases,
      // so Dispose(true) after a Dispose(false) does nothing.
      if (!disposed & disposing)
      {
        logger.Debug("Disposing viewModel for " + DisplayName);
        AttachEvents(false);
        UpdateClient.Dispose();
        DisposeOverride();
      }

      disposed = true;
    }

    protected virtual void DisposeOverride()
    {
    }

    protected virtual void OnConnectionInfoChanged(PropertyChangedEventArgs e)
    {
    }

    protected virtual void OnConnectionStateChanged()
    {
    }

    protected virtual void OnExpanded()
    {
    }

    protected virtual void OnRefreshRequired()
    {
    }

    protected virtual void OnUpdateJobDeleted(string jobId)
    {
    }

    protected virtual void OnUpdateJobFinished(IUpdateJob job)
    {
    }

    protected virtual void OnUpdateJobStarted(IUpdateJob job)
    {
    }

    private void AttachEvents(bool attach)
    {
      if (attach)
      {
        UpdateClient.ConnectionStateChanged += ConnectionStateChangedHandler;
        UpdateClient.UpdateJobStarted += UpdateJobStartedHandler;
        UpdateClient.UpdateJobFinished += UpdateJobFinishedHandler;
        UpdateClient.UpdateJobDeleted += UpdateJobDeletedHandler;
        return;
      }

      // Removes the same four handlers that the attach branch added.
      UpdateClient.UpdateJobStarted -= UpdateJobStartedHandler;
      UpdateClient.ConnectionStateChanged -= ConnectionStateChangedHandler;
      UpdateClient.UpdateJobFinished -= UpdateJobFinishedHandler;
      UpdateClient.UpdateJobDeleted -= UpdateJobDeletedHandler;
    }

    private void ConnectionInfoChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      //// ReSharper disable once InvertIf
      if (e.PropertyName == "HasCredentials")
      {
        FirePropertyChanged("HasCredentials");
      }

      OnConnectionInfoChanged(e);
    }

    private void ConnectionStateChangedHandler(object sender, EventArgs e)
    {
      FirePropertyChanged(nameof(ConnectionState));
      OnConnectionStateChanged();
    }

    private void UpdateJobDeletedHandler(object sender, UpdateJobDeletedEventArgs e)
    {
      OnUpdateJobDeleted(e.JobId);
    }

    private void UpdateJobFinishedHandler(object sender, UpdateJobEventArgs e)
    {
      OnUpdateJobFinished(e.Job);
    }

    private void UpdateJobStartedHandler(object sender, UpdateJobEventArgs e)
    {
      OnUpdateJobStarted(e.Job);
    }

    private void UpdateRefreshMode()
    {
      // Visible gives Automatic and hidden gives Manual. RefreshMode reads the client, so its
      // notification has to be raised here by hand.
      UpdateClient.RefreshMode = IsVisible ? RefreshMode.Automatic : RefreshMode.Manual;
      FirePropertyChanged(nameof(RefreshMode));
    }
  }
}
