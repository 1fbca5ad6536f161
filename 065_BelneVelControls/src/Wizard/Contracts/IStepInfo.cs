using System.Collections.Generic;

namespace BelneVel.Controls.Wizard.Contracts
{
    /// <summary>
    /// Provides steps and the current step
    /// </summary>
    public interface IStepInfo
    {
        /// <summary>
        /// Gets or sets the steps.
        /// </summary>
        /// <value>
        /// The steps.
        /// </value>
        IList<IWizardPageViewModel> Steps { get; }

        /// <summary>
        /// Gets the current step.
        /// </summary>
        /// <value>
        /// The current step.
        /// </value>
        IWizardPageViewModel CurrentStep { get; }
    }
}
