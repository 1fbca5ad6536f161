namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    using BelneVel.Common.ViewModel;
    using BelneVel.Controls.Wizard.Contracts;
    using Syritia.Components;

    /// <summary>
    ///     Base of the deployment wizard's pages: keeps the owning wizard and the page's place in it;
    ///     the pages decide when they can move on.
    /// </summary>
    public abstract class DeploymentPageViewModel : PropertyChangedNotifier, IWizardPageViewModel
    {
        private bool isCurrentPage;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeploymentPageViewModel" /> class.
        /// </summary>
        /// <param name="wizard">The wizard owning the page (the deployment wizard, or null until it is set).</param>
        protected DeploymentPageViewModel(IWizard wizard)
        {
            this.DeploymentWizard = wizard as DeploymentWizard;
        }

        /// <summary>Gets a value indicating whether the wizard can move to the next page.</summary>
        public virtual bool CanDoNext => true;

        /// <summary>Gets a value indicating whether the wizard can move back.</summary>
        public virtual bool CanDoPrevious => true;

        /// <summary>Gets a value indicating whether the wizard can be cancelled on this page.</summary>
        public virtual bool CanDoCancel => true;

        /// <summary>Gets a value indicating whether the wizard can finish on this page (its last page).</summary>
        public virtual bool CanFinish => this.DeploymentWizard != null && this.DeploymentWizard.IsAtLastPage;

        /// <summary>Gets or sets the deployment wizard owning this page.</summary>
        public DeploymentWizard DeploymentWizard { get; set; }

        /// <summary>Gets the name of the page (its type name when no resource names it).</summary>
        public virtual string DisplayName => this.GetType().Name;

        /// <summary>Gets a value indicating whether this page is shown.</summary>
        public bool IsCurrentPage
        {
            get
            {
                return this.isCurrentPage;
            }

            private set
            {
                this.isCurrentPage = value;
                this.FirePropertyChanged(() => this.IsCurrentPage);
            }
        }

        /// <summary>Gets or sets the resource service for the page's texts.</summary>
        public ICommonResourceService2 ResourceService { get; set; }

        /// <summary>Gets the wizard owning this page.</summary>
        public IWizard Wizard => this.DeploymentWizard;

        /// <summary>Finishes the wizard.</summary>
        /// <returns>True.</returns>
        public virtual bool Finish()
        {
            return true;
        }

        /// <summary>Moves on.</summary>
        /// <returns>Whether the page lets the wizard move on.</returns>
        public virtual bool Next()
        {
            return this.CanDoNext;
        }

        /// <summary>Called when the page is shown.</summary>
        public virtual void OnActivate()
        {
            this.IsCurrentPage = true;
        }

        /// <summary>Called when the wizard is cancelled on this page.</summary>
        public virtual void OnCancel()
        {
            this.IsCurrentPage = false;
        }

        /// <summary>Called when the page is left.</summary>
        public virtual void OnLeave()
        {
            this.IsCurrentPage = false;
        }

        /// <summary>Moves back.</summary>
        /// <returns>Whether the page lets the wizard move back.</returns>
        public virtual bool Previous()
        {
            return this.CanDoPrevious;
        }
    }
}
