namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage
{
    using System;

    using BelneVel.Common.ResourceAccess;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    using JetBrains.Annotations;

    /// <summary>
    /// The SelectedChannelInstanceChangedCommand.
    /// </summary>
    public class SelectedChannelInstanceChangedCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the configuration service provider.
        /// </summary>
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        /// <summary>
        /// Holds a reference to the view model for the user page.
        /// </summary>
        [NotNull]
        private readonly IUserPageViewModel userPageViewModel;

        /// <summary>
        /// Holds the lazily requested instance manager.
        /// </summary>
        private IInstanceManager instanceManager;

        /// <summary>
        /// Holds the lazily requested resource accessor.
        /// </summary>
        private IIndexedResourceAccessor resourceAccessor;

        #endregion Fields

        #region Private Properties

        /// <summary>
        /// Gets the service <see cref="IInstanceManager"/> from request.
        /// </summary>
        private IInstanceManager InstanceManager
        {
            // Each service is resolved on first use and then cached.
            get
            {
                if (this.instanceManager == null)
                {
                    this.instanceManager = this.traceConfigurationServiceProvider.GetService<IInstanceManager>();
                }

                return this.instanceManager;
            }
        }

        /// <summary>
        /// Gets the service <see cref="IIndexedResourceAccessor"/> from request.
        /// </summary>
        private IIndexedResourceAccessor ResourceAccessor
        {
            get
            {
                if (this.resourceAccessor == null)
                {
                    this.resourceAccessor =
                       this.traceConfigurationServiceProvider.GetService<IIndexedResourceAccessor>();
                }

                return this.resourceAccessor;
            }
        }

        #endregion Private Properties

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedChannelInstanceChangedCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The user page view model.
        /// </param>
        /// <param name="traceConfigurationServiceProvider">
        /// THe service provider.
        /// </param>
        public SelectedChannelInstanceChangedCommand(
            [NotNull] IUserPageViewModel userPageViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (userPageViewModel == null)
            {
                throw new ArgumentNullException("userPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.userPageViewModel = userPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Update the available Instances.
        /// </summary>
        public override void Execute()
        {
            // The "AllAxes" and "BaseAxes" texts are passed here in the opposite order from the
            // call in SelectedChannelTraceFeatureChangedCommand, so the parameter order of each
            // manager method matters.
            var instances = this.InstanceManager.GetInstances(
                this.userPageViewModel.AvailableInstances,
                this.userPageViewModel.SelectedInstance,
                this.ResourceAccessor.Strings["AllAxes"],
                this.ResourceAccessor.Strings["BaseAxes"]);

            // Every available channel receives the same instances object rather than a copy of it.
            foreach (var channel in this.userPageViewModel.AvailableChannels)
            {
                channel.Instances = instances;
            }
        }
        #endregion
    }
}
