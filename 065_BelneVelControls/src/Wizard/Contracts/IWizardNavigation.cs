/*
 * Wizard navigation to a given page or to the next or previous page, with a NavigationRequest
 * event carrying NavigationEventArgs.
 */
using System;
using BelneVel.Controls.Wizard;

namespace BelneVel.Controls.Wizard.Contracts
{
    public interface IWizardNavigation
    {
        event EventHandler<NavigationEventArgs> NavigationRequest;

        void NavigateTo(IWizardPageViewModel requestedPage);

        void NavigateToNextPage();

        void NavigateToPreviousPage();
    }
}
