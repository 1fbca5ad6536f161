namespace BelneVel.Controls.Wizard.Contracts
{
    using global::System;
    using global::System.Windows;

    /// <summary>
    /// Defines a wizard view manager which create views related to a view model.
    /// </summary>
    public interface IWizardViewManager
    {
        /// <summary>
        /// Gets the view from view model and caches created views.
        /// </summary>
        /// <param name="viewModel">View model which is used to create view.</param>
        /// <param name="cacheView">if set to <c>true</c> view will be cached.</param>
        /// <returns>View created with given view model.</returns>
        FrameworkElement GetView(IWizardPageViewModel viewModel, bool cacheView);

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        FrameworkElement GetView(IWizardPageViewModel viewModel);
    }
}
