/*
 * Drives the merge-context choice step of a merge workflow. Initialize takes the source device
 * controller and loads the configured merge contexts. Activate wraps each context in a
 * MergeContextViewModel, marks it enabled from its availability check against target and source,
 * and starts its preview. Finish packs the selected context and both controllers into a
 * MergeContextData and records it so Activate can restore the Executed flag. The show-only-enabled
 * filter is read from and written to user settings. Discard or Dispose releases every loaded
 * context that is disposable. Initialize must run before Activate, since Activate iterates the
 * list that Initialize fills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent.Properties;
using BelneVel.MergeComponent.Workflow;
using BelneVel.MergeComponent.View;
using Syritia.Components;

namespace BelneVel.MergeComponent.ViewModel
{
  [View(typeof (MergeContextView))]
  [UsedImplicitly(ImplicitUseTargetFlags.WithInheritors)]
  internal class MergeContextSelectionStep : NotifyPropertyChanged, IMergeStep, IDisposable
  {
    private readonly IContainer container;
    /// <summary>
    /// Keyed by context instance; Finish fills it and Activate reads it to restore each view
    /// model's Executed flag. Discard does not clear it.
    /// </summary>
    private readonly Dictionary<IMergeContext, MergeContextData> executedContexts = new Dictionary<IMergeContext, MergeContextData>();
    private readonly IDeviceController targetController;
    /// <summary>
    /// Starts empty so Activate and DisposeLoadedContexts have a list to iterate even before
    /// Initialize has loaded anything.
    /// </summary>
    private IList<IMergeContext> allContexts = new List<IMergeContext>();
    private bool isDisposed;
    private IOutputWindow logger;
    private IList<MergeContextViewModel> mergeContexts;
    private IDeviceController sourceController;
    /// <summary>
    /// Defaults to true; the constructor may overwrite it from saved user settings.
    /// </summary>
    private bool showOnlyEnabled = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="MergeContextSelectionStep"/> class.
    /// </summary>
    /// <param name="container">The component container.</param>
    /// <param name="target">The target device controller instance.</param>
    public MergeContextSelectionStep([NotNull] IContainer container, [NotNull] IDeviceController target)
    {
      if (container == null)
        throw new ArgumentNullException("container");
      if (target == null)
        throw new ArgumentNullException("target");

      this.container = container;
      targetController = target;

      // Reads the persisted filter straight into the field, so construction neither raises a
      // change notification nor saves settings.
      ReloadUsersettings();
    }

    #region IMergeStep Implementation

    /// <inheritdoc />
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <inheritdoc />
    public bool CanFinish()
    {
      // True once the user has picked a row; Activate resets the selection, so each activation
      // starts unable to finish.
      return SelectedContext != null;
    }

    /// <inheritdoc />
    public Task<object> Finish()
    {
      // wrap the execution in a manual task factory to avoid deadlocks if something does some synchronisation with
      // the main thread
      var taskFactory = new TaskFactory();
      return taskFactory.StartNew<object>(() =>
      {
        // Depends on CanFinish: with no selection mergeContext is null, and using null as a
        // dictionary key below throws.
        var mergeContext = SelectedContext;
        var context = new MergeContextData
        {
          Source = sourceController,
          Target = targetController,
          Context = mergeContext
        };

        // Only the first Finish for a context is stored. A later Finish returns a fresh
        // MergeContextData while the stored one, whose Executed flag Activate reads, is kept.
        if (!executedContexts.ContainsKey(mergeContext))
          executedContexts[mergeContext] = context;

        return context;
      });
    }

    /// <inheritdoc />
    public bool IsInteractionRequired()
    {
      return true;
    }

    /// <inheritdoc />
    public Task Activate()
    {
      return Task.Run(() =>
      {
        var viewModelContexts = new ObservableCollection<MergeContextViewModel>();

        foreach (var mergeContext in allContexts)
        {
          var viewModel = new MergeContextViewModel(mergeContext);

          AvailabilityData availability;
          try
          {
            // Exceptions from a context's availability check are logged and turned into an
            // unavailable result, so one faulty context cannot abort building the list.
            availability = mergeContext.IsAvailable(targetController, sourceController);
          }
          catch (Exception e)
          {
            DebugLogger.WriteError(e);
            availability = new AvailabilityData { Available = false, NotAvailableReason = Resources.ContextNotAvailable };
          }
          viewModel.Enabled = availability.Available;
          // Must follow setting Enabled, because visibility is derived from it and from the
          // current filter.
          UpdateVisibility(viewModel);

          MergeContextData context;
          if (executedContexts.TryGetValue(mergeContext, out context))
            viewModel.Executed = context.Executed;

          viewModelContexts.Add(viewModel);
        }

        MergeContexts = viewModelContexts;

        // Each call only starts the view model's preview task, so this returns without waiting for
        // the previews to complete.
        Parallel.ForEach(MergeContexts, ComputePreview);

        // Clears any selection left from an earlier activation; this property raises no change
        // notification.
        SelectedContextViewModel = null;
      });
    }

    /// <inheritdoc />
    public Task Discard()
    {
      return Task.Run(() =>
      {
        DisposeLoadedContexts();
      });
    }

    /// <inheritdoc />
    public Task Initialize(object parameter)
    {
      // The previous step's result must be an IDeviceController; anything else, null included,
      // throws synchronously before any loading starts.
      sourceController = parameter as IDeviceController;
      if (sourceController == null)
        throw new MergeWorkflowException("Could not find source device controller");

      return Task.Run(() =>
      {
        allContexts = LoadMergeContexts();
      });
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the list of merge contexts.
    /// </summary>
    public IList<MergeContextViewModel> MergeContexts
    {
      get { return mergeContexts; }
      private set
      {
        mergeContexts = value;
        FirePropertyChanged(() => MergeContexts);
      }
    }

    /// <summary>
    /// Gets the selected context.
    /// </summary>
    public IMergeContext SelectedContext
    {
      get { return SelectedContextViewModel?.Context; }
    }

    /// <summary>
    /// Gets or sets the selected context view model.
    /// </summary>
    public MergeContextViewModel SelectedContextViewModel { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show only enabled contexts.
    /// </summary>
    public bool ShowOnlyEnabled
    {
      get { return showOnlyEnabled; }
      set
      {
        if (showOnlyEnabled == value)
          return;

        showOnlyEnabled = value;
        FirePropertyChanged("ShowOnlyEnabled");
        // Re-applies the filter to every row, then persists it. The equality check above keeps a
        // repeated set from saving again.
        MergeContexts.ForEach(UpdateVisibility);
        SaveUserSettings();
      }
    }

    /// <summary>
    /// Gets the window for text output.
    /// </summary>
    public IOutputWindow TraceLogger
    {
      // Fetched on first use and cached.
      get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.Merge")); }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      // A second Dispose does nothing.
      if (isDisposed)
        return;
      if (disposing)
      {
        // dispose managed resources
        sourceController = null;
        // Discard also reaches this and empties the list, so a later Dispose finds nothing left to
        // release.
        DisposeLoadedContexts();
      }

      isDisposed = true;
    }

    private void ComputePreview(MergeContextViewModel contextViewModel)
    {
      AvailabilityData availability;
      try
      {
        // Availability is checked again here, independently of the result Activate stored in
        // Enabled, with the same exception fallback.
        availability = contextViewModel.Context.IsAvailable(targetController, sourceController);
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
        availability = new AvailabilityData { Available = false, NotAvailableReason = Resources.ContextNotAvailable };
      }

      if (!availability.Available)
      {
        // A context that gives no reason falls back to the generic not-available text.
        contextViewModel.PreviewText = availability.NotAvailableReason ?? Resources.ContextNotAvailable;
        return;
      }

      // The returned task is not awaited; the view model reports progress and outcome through its
      // own properties.
      contextViewModel.ComputePreview(targetController, sourceController).ConfigureAwait(false);
    }

    private void DisposeLoadedContexts()
    {
      // Each failure is logged and the loop continues, so one throwing context does not stop the
      // others from being released.
      foreach (var disposable in allContexts.OfType<IDisposable>())
      {
        try
        {
          disposable.Dispose();
        }
        catch (Exception e)
        {
          DebugLogger.WriteError(e);
        }
      }
      allContexts.Clear();

      MergeContexts = null;
    }

    private IList<IMergeContext> LoadMergeContexts()
    {
      var loader = new InterfaceLoader(container, TraceLogger);
      // The entry must be a MergeContextConfiguration array; any other result, null included,
      // yields an empty list rather than an error.
      var contextConfiguration = container.Resolve<ISyritiaConfigurationService>().ReadConfiguration("BelneVel.Merge.Context") as MergeContextConfiguration[];
      if (contextConfiguration == null)
        return new List<IMergeContext>();

      var contextTypes = contextConfiguration.Select(x => x.Type);
      var mergeContexts = loader.LoadTypes<IMergeContext>(contextTypes, e =>
      {
        // Errors for individual types are logged, and the callback answers true to the loader.
        DebugLogger.WriteError(e);
        return true;
      }).ToList();

      return mergeContexts;
    }

    private void ReloadUsersettings()
    {
      try
      {
        // Any failure while reading settings is swallowed, leaving the default of true.
        Settings.Default.Reload();
        showOnlyEnabled = Settings.Default.ShowOnlyEnabled;
      }
      catch
      {
        // ignored
      }
    }

    private void SaveUserSettings()
    {
      try
      {
        // A failed save is ignored; the value still applies in memory.
        Settings.Default.ShowOnlyEnabled = showOnlyEnabled;
        Settings.Default.Save();
      }
      catch
      {
        // ignored
      }
    }

    private void UpdateVisibility(MergeContextViewModel contextViewModel)
    {
      if (contextViewModel.Enabled)
      {
        contextViewModel.Visible = true;
        return;
      }

      // Example: a disabled row is hidden when showOnlyEnabled is true and shown when it is false;
      // enabled rows return above and are always shown.
      contextViewModel.Visible = !showOnlyEnabled;
    }

    #endregion
  }
}
