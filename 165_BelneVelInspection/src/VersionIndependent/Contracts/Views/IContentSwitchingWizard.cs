/*
 * Extends the navigation wizard with a settable main page and next page, and with StartWith, which
 * takes a Type to begin from.
 */
using System;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Views
{
    public interface IContentSwitchingWizard : Controls.Wizard.Contracts.INavigationWizard
    {
        Controls.Wizard.Contracts.IWizardPageViewModel MainPage { get; set; }

        Controls.Wizard.Contracts.IWizardPageViewModel NextPage { get; set; }

        void StartWith(Type type);
    }
}
