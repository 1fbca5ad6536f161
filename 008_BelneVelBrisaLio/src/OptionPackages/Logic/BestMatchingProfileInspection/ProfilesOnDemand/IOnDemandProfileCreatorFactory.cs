/*
 * Produces an IOnDemandOptionProfileCreator from a given IOnDemandProfileCreationViewModel, so
 * each creator can be bound to that view model.
 */
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public interface IOnDemandProfileCreatorFactory
    {
        IOnDemandOptionProfileCreator Create(IOnDemandProfileCreationViewModel onDemandProfileCreationViewModel);
    }
}
