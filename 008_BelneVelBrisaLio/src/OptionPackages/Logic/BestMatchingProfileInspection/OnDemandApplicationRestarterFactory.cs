/*
 * Builds OnDemandApplicationRestarter instances for a given on-demand profile creation view model.
 * The application, object store and UI dispatcher are checked once at construction and then shared
 * by every restarter this factory creates. Each restarter holds its own view model.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  using System;

  using Syritia.ObjectStore;

  using JetBrains.Annotations;

  using BelneVel.AFApplicationCore.Contracts;
  using BelneVel.CoreUtil.Windows;
  using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

  /// <inheritdoc />
  public class OnDemandApplicationRestarterFactory : IOnDemandApplicationRestarterFactory
  {
    private readonly IObjectStore objectStore;

    /// <summary>The application</summary>
    private readonly ITheApplication theApplication;

    /// <summary>The UI dispatcher</summary>
    private readonly IUiDispatcher uiDispatcher;

    /// <summary>
    /// Initializes a new instance of the <see cref="OnDemandApplicationRestarterFactory"/> class.
    /// </summary>
    /// <param name="theApplication">The application</param>
    /// <param name="objectStore">The object store</param>
    /// <param name="uiDispatcher">The ui dispatcher</param>
    public OnDemandApplicationRestarterFactory(
      [NotNull] ITheApplication theApplication,
      [NotNull] IObjectStore objectStore,
      [NotNull] IUiDispatcher uiDispatcher)
    {
      this.theApplication = theApplication ?? throw new ArgumentNullException(nameof(theApplication));
      this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
      this.uiDispatcher = uiDispatcher ?? throw new ArgumentNullException(nameof(uiDispatcher));
    }

    /// <inheritdoc />
    public IOnDemandApplicationRestarter Create(
      [NotNull] IOnDemandProfileCreationViewModel onDemandProfileCreationViewModel)
    {
      // A null view model is rejected here, before any restarter is constructed.
      if (onDemandProfileCreationViewModel == null) throw new ArgumentNullException(nameof(onDemandProfileCreationViewModel));

      // A new restarter is created on every call. Its constructor takes the dispatcher before the
      // object store, which is a different order from this factory's own constructor.
      return new OnDemandApplicationRestarter(
        this.theApplication,
        this.uiDispatcher,
        this.objectStore,
        onDemandProfileCreationViewModel);
    }
  }
}
