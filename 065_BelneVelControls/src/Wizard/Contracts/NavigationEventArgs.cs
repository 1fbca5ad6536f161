/*
 * Carries the page a navigation asks for and a FlowDirection defaulting to RightToLeft; the page
 * can be reassigned, the direction only set at construction.
 */
namespace BelneVel.Controls.Wizard.Contracts
{
    using System;
    using System.Windows;

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(IWizardPageViewModel requestedPage, FlowDirection flowDirection = FlowDirection.RightToLeft)
        {
            this.RequestedPage = requestedPage;
            this.FlowDirection = flowDirection;
        }

        public IWizardPageViewModel RequestedPage { get; set; }

        public FlowDirection FlowDirection { get; private set; }
    }
}
