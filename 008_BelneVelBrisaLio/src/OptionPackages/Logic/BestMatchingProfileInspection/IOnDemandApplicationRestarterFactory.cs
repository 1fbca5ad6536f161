/*
 * Builds an IOnDemandApplicationRestarter from a view model, so each restarter is tied to the view
 * model passed to Create.
 */
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  public interface IOnDemandApplicationRestarterFactory
  {
    IOnDemandApplicationRestarter Create(IOnDemandProfileCreationViewModel onDemandProfileCreationViewModel);
  }
}
