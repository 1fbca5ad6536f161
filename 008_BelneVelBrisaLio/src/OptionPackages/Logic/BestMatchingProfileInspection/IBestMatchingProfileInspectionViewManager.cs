/*
 * Groups two read-only view manager properties, so a consumer can reach both the on-demand
 * creation view and the switcher view through one object.
 */
using BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  public interface IBestMatchingProfileInspectionViewManager
  {
    IOnDemandProfileCreationViewManager OnDemandProfileCreationViewManager { get; }
    IProfileSwitcherViewManager ProfileSwitcherViewManager { get; }
  }
}
