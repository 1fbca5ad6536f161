/*
 * Builds the code-generation actions for an inline form and yields at most one action, a
 * SynchronizeAction. It reads the statement list, the ILF info provider and the sync manager from
 * the injection parameters. The action is produced only when the form is synchronizable and is not
 * a PTP spline block; otherwise the sequence is empty. The blob factory is chosen by block type,
 * and the synchronizer factory is built around the injection manager given to the constructor.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories
{
    using System.Collections.Generic;

    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.Common.Injection;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Synchronizers;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Factories.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    /// The code gen actions factory.
    /// </summary>
    public class CodeGenActionsFactory : IActionsFactory
    {
        /// <summary>
        /// The injection manager.
        /// </summary>
        private readonly IInjectionManager injectionManager;

        /// <summary>
        /// The model facade.
        /// </summary>
        private readonly IModelFacade modelFacade;

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeGenActionsFactory"/> class.
        /// </summary>
        /// <param name="modelFacade">
        /// The model facade.
        /// </param>
        /// <param name="injectionManager">
        /// The injection manager.
        /// </param>
        public CodeGenActionsFactory(IModelFacade modelFacade, IInjectionManager injectionManager)
        {
            this.modelFacade = modelFacade;
            this.injectionManager = injectionManager;
        }

        /// <inheritdoc />
        public IEnumerable<IIlfModifyAction> GetActions(InjectionParameters injectionParameters)
        {
            // GetActions is an iterator, so these reads run only when the caller starts
            // enumerating the result, not when GetActions is called.
            var statements = injectionParameters.Get<StatementList>(InjectionData.KrlModel);
            var ilfInformationProvider = this.modelFacade.GetIlfInfoProvider(injectionParameters);
            var syncSettingManager = this.modelFacade.GetSyncManager(injectionParameters);

            // A PTP spline block is excluded even when it is synchronizable, so for it the
            // enumeration ends with no action.
            if (ilfInformationProvider.IsSynchronizable && !ilfInformationProvider.IsPtpSplineBlock)
            {
                IBlobFactory blobFactory = new MovementBlobFactory();

                // Plain movement blobs are the default, and a spline block replaces them with a
                // SplineBlobFactory wrapping a new MovementBlobFactory.
                if (ilfInformationProvider.IsSplineBlock)
                {
                    blobFactory = new SplineBlobFactory(new MovementBlobFactory());
                }

                // A new synchronizer factory is created on each enumeration and shares only the
                // injection manager held by this factory.
                var synchronizerFactory = new SynchronizerFactory(new InjectionFacade(this.injectionManager), new CommandSetterFactory());
                
                // The action receives the sync manager's current ActualSyncSetting object, as it
                // stands when enumeration reaches this point.
                yield return new SynchronizeAction(blobFactory, synchronizerFactory, statements, syncSettingManager.ActualSyncSetting, ilfInformationProvider.MovementBase);
            }
        }
    }
}
