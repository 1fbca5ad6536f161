namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  using System;

  using JetBrains.Annotations;

  using BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection;

  /// <inheritdoc cref="IBestMatchingProfileInspectionViewManager" />
  public class BestMatchingProfileInspectionViewManager : IBestMatchingProfileInspectionViewManager
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BestMatchingProfileInspectionViewManager"/> class.
    /// </summary>
    /// <param name="onDemandProfileCreationViewManager">The on demand profile creation view manager.</param>
    /// <param name="profileSwitcherViewManager">The profile switcher view manager.</param>
    public BestMatchingProfileInspectionViewManager(
      [NotNull] IOnDemandProfileCreationViewManager onDemandProfileCreationViewManager,
      [NotNull] IProfileSwitcherViewManager profileSwitcherViewManager)
    {
      // Both sub-managers are required, so a null argument fails here at construction rather than
      // later when a view is requested.
      this.OnDemandProfileCreationViewManager = onDemandProfileCreationViewManager ??
                                                throw new ArgumentNullException(nameof(onDemandProfileCreationViewManager));

      // The property is get-only, so the manager instance is fixed for the lifetime of this
      // object.
      this.ProfileSwitcherViewManager =
        profileSwitcherViewManager ?? throw new ArgumentNullException(nameof(profileSwitcherViewManager));
    }

    /// <inheritdoc />
    public IOnDemandProfileCreationViewManager OnDemandProfileCreationViewManager { get; }

    /// <inheritdoc />
    public IProfileSwitcherViewManager ProfileSwitcherViewManager { get; }
  }
}
