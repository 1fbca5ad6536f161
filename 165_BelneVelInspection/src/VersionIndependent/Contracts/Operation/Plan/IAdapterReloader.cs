/*
 * Reload receives the whole shared wizard view model, which holds the function and plan adapter
 * collections.
 */
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan
{
    public interface IAdapterReloader
    {
        void Reload(IWizardViewModel wizardViewModel);
    }
}
