namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
    using System.Collections.Generic;

    using BelneVel.Common.Technology.Common.Injection;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    /// The first usage actions factory.
    /// </summary>
    public class FirstUsageActionsFactory : IActionsFactory
    {
        /// <summary>
        /// The model facade.
        /// </summary>
        private readonly IModelFacade modelFacade;

        /// <summary>
        /// Initializes a new instance of the <see cref="FirstUsageActionsFactory"/> class.
        /// </summary>
        /// <param name="modelFacade">
        /// The model facade.
        /// </param>
        public FirstUsageActionsFactory(IModelFacade modelFacade)
        {
            this.modelFacade = modelFacade;
        }

        /// <inheritdoc />
        public IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters)
        {
            var infoProvider = this.modelFacade.GetIlfInfoProvider(injectionParameters);

            // Nothing is yielded when the form cannot show the sync softkey.
            if (!infoProvider.IsSynchronizableForSyncButton)
            {
                yield break;
            }

            var syncButtonAddAction = new SyncButtonAddAction(infoProvider, this.modelFacade.GetSoftkeyBarManager(injectionParameters), this.modelFacade.GetCommandFactory(injectionParameters));
            yield return syncButtonAddAction;
        }
    }
}
