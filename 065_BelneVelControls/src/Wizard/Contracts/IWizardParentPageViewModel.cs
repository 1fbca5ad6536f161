using System.Collections.Generic;

namespace BelneVel.Controls.Wizard.Contracts
{
    /// <inheritdoc />
    /// <summary>
    /// Defines a parent page.
    /// </summary>
    public interface IWizardParentPageViewModel : IWizardPageViewModel
    {
        /// <summary>
        /// Gets or sets the page view models.
        /// </summary>
        /// <value>
        /// The page view models.
        /// </value>
        IList<IWizardSubPageViewModel> SubPageViewModels { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has an active sub page.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has an active sub page; otherwise, <c>false</c>.
        /// </value>
        bool HasActiveSubPage { get; set; }
    }
}
