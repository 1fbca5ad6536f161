namespace BelneVel.Controls.Wizard.Contracts
{
    /// <summary>
    /// A wizard whose pages can also ask it to navigate.
    /// </summary>
    public interface INavigationWizard : IWizard, IWizardNavigation
    {
    }
}
