using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent.View;
using Syritia.Components;

namespace BelneVel.MergeComponent.ViewModel
{
  /// <summary>
  /// Wizard step where the user picks the source provider; its result is the source passed on to
  /// the next step.
  /// </summary>
  [View(typeof (MergeSourceSelectionView))]
  [UsedImplicitly(ImplicitUseTargetFlags.WithInheritors)]
  internal class MergeSourceSelectionStep : NotifyPropertyChanged, IMergeStep, IDisposable
  {
    /// <summary>
    /// Static so the choice survives across instances of the dialog for the lifetime of the
    /// process.
    /// </summary>
    private static Type lastUsedProviderType;
    private readonly IContainer container;
    private readonly IViewManager viewManager;
    private bool disposed;
    private IOutputWindow logger;
    private IMergeSourceProvider selectedProvider;
    private IList<IMergeSourceProvider> sourceProviders;

    /// <summary>
    /// Initializes a new instance of the <see cref="MergeSourceSelectionStep"/> class.
    /// </summary>
    /// <param name="container">The component container.</param>
    /// <param name="configurationService">The configuration service.</param>
    /// <param name="viewManager">The view manager from the merge context plugin.</param>
    public MergeSourceSelectionStep(
      [NotNull] IContainer container,
      [NotNull] ISyritiaConfigurationService configurationService,
      [NotNull] IViewManager viewManager)
    {
      if (container == null)
        throw new ArgumentNullException("container");
      if (configurationService == null)
        throw new ArgumentNullException("configurationService");
      if (viewManager == null)
        throw new ArgumentNullException("viewManager");

      this.container = container;
      this.viewManager = viewManager;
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
      // The provider decides whether its current options are complete enough to produce a source.
      return SelectedProvider != null && SelectedProvider.CanProvideSource();
    }

    /// <inheritdoc />
    public Task<object> Finish()
    {
      // store the type of the selected provider as preselection for the next time the user opens up this dialog
      lastUsedProviderType = SelectedProvider.GetType();

      // Throws a null reference if nothing is selected; callers are expected to check CanFinish
      // first.
      return Task.Run(() => (object)SelectedProvider.ProvideSource());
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
      });
    }

    /// <inheritdoc />
    public Task Discard()
    {
      return Task.Run(() =>
      {
      });
    }

    /// <inheritdoc />
    public Task Initialize(object parameter)
    {
      var task = new TaskFactory();
      // Keeps an existing selection, so re-initializing does not override the user's choice.
      return task.StartNew(() =>
      {
        // set initial provider selection
        if (SelectedProvider == null)
          SelectedProvider = InitialProvider();
      });
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the view for the selected provider.
    /// </summary>
    public FrameworkElement ProviderOptions
    {
      get { return viewManager.GetView(selectedProvider); }
    }

    /// <summary>
    /// Gets or sets the selected merge source provider.
    /// </summary>
    public IMergeSourceProvider SelectedProvider
    {
      get { return selectedProvider; }
      set
      {
        if (ReferenceEquals(selectedProvider, value))
          return;

        selectedProvider = value;
        FirePropertyChanged(() => SelectedProvider);
        // Activate is called before the options view is raised, so the provider is ready when its
        // view is requested.
        selectedProvider?.Activate();
        FirePropertyChanged(() => ProviderOptions);
      }
    }

    /// <summary>
    /// Gets the list of possible source providers
    /// </summary>
    public IList<IMergeSourceProvider> SourceProviders
    {
      // Loaded on first access and cached; Dispose clears the list but does not null it, so it is
      // not reloaded afterwards.
      get { return sourceProviders ?? (sourceProviders = new List<IMergeSourceProvider>(LoadMergeSourceProviders())); }
    }

    /// <summary>
    /// Gets the window for text output.
    /// </summary>
    public IOutputWindow TraceLogger
    {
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
      if (!disposed)
      {
        if (disposing)
        {
          // dispose any disposable source provider to free its resources
          if (sourceProviders != null)
          {
            // Unlike the context step, an exception here stops the remaining providers from being
            // disposed.
            foreach (var disposable in sourceProviders.OfType<IDisposable>())
              disposable.Dispose();

            sourceProviders.Clear();
          }
        }
      }
      disposed = true;
    }

    private IMergeSourceProvider InitialProvider()
    {
      if (lastUsedProviderType != null)
      {
        // Falls back to the first provider when the remembered type is no longer configured.
        return SourceProviders.FirstOrDefault(x => x.GetType() == lastUsedProviderType) ?? SourceProviders.FirstOrDefault();
      }

      return SourceProviders.FirstOrDefault();
    }

    private IEnumerable<IMergeSourceProvider> LoadMergeSourceProviders()
    {
      var loader = new InterfaceLoader(container, TraceLogger);
      var providerConfiguration = container.Resolve<ISyritiaConfigurationService>().ReadConfiguration("BelneVel.Merge.SourceProviders") as MergeSourceProviderConfiguration[];
      if (providerConfiguration != null)
      {
        // Providers with higher Priority come first, so the default selection is the
        // highest-priority one that loaded.
        return loader.LoadTypes<IMergeSourceProvider>(providerConfiguration.OrderByDescending(x => x.Priority).Select(x => x.Type)).ToList();
      }

      return new List<IMergeSourceProvider>();
    }

    #endregion
  }
}
