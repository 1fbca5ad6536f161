namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Synchronizers
{
    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.Common.Injection;
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.RoboTeam.Exceptions;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;
    using BelneVel.Krl;
    using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;

    using static BelneVel.Common.Technology.RoboTeam.Exceptions.ExceptionHelper;

    /// <summary>
    ///     Synchronizer handling movements.
    /// </summary>
    public class MovementSynchronizer : IMovementSynchronizer
    {
        /// <summary>
        ///     A command setter used for setting the command in a sync step.
        /// </summary>
        private readonly ICommandSetter commandSetter;

        /// <summary>
        ///     The injection repository used for raising change events.
        /// </summary>
        private readonly IInjectionFacade injectionFacade;

        /// <summary>
        ///     Initializes a new instance of the <see cref="MovementSynchronizer" /> class.
        /// </summary>
        /// <param name="commandSetter">The command setter used for setting the command in any sync step.</param>
        /// <param name="injectionFacade">The injection facade used to raise changes.</param>
        public MovementSynchronizer(ICommandSetter commandSetter, IInjectionFacade injectionFacade)
        {
            this.commandSetter = commandSetter;
            this.injectionFacade = injectionFacade;
        }

        /// <summary>
        ///     Synchronizes the given movement by executing the synchronization strategy.
        /// </summary>
        /// <param name="blob">The blob representing a movement.</param>
        /// <param name="configuration">The configuration of the synchronization.</param>
        /// <param name="moveBase">The operation to be synchronized.</param>
        public void SynchronizeMovement(BlobBase blob, SyncCommand.SyncConfiguration configuration, MovementBase moveBase)
        {
            MovementBlob movement = blob as MovementBlob;
            if (movement is null)
            {
                // Spline blocks go through SplineBlockSynchronizer. Any blob that is not a
                // MovementBlob is rejected here.
                throw GetException<CodeGenerationException>("OnlyMovementBlobSupported");
            }

            bool isOnSplineFold = moveBase is SplineBase splineBase && splineBase.IsOnSplineFold;
            // The non-short-circuit & evaluates both sides. DefaultMovement is chosen only for a
            // default statement that is not on a spline fold. Every other combination gives
            // SplineMovement.
            BlobTypes blobType = MovementInfoProvider.IsDefaultMovement(movement.DefiningStatement) & !isOnSplineFold
                                     ? BlobTypes.DefaultMovement
                                     : BlobTypes.SplineMovement;
            // This must run before the comments are rewritten, so that a mark already in the
            // parameters fold survives a parent update.
            string sync = SyncMarkExtractor.GetSyncMark(blob.ParametersFold, configuration);

            // SyncConfiguration is a struct, so this change stays in this method's copy and is not
            // seen by the caller.
            configuration.SyncMark = sync;
            // Old comments are removed first so that a second synchronization does not add the
            // sync comments twice.
            FoldValueSetter.RemoveSyncComments(movement.BlobStartElement);
            FoldValueSetter.AppendSyncComments(movement.BlobStartElement, configuration.SyncMark, configuration.DisplaySyncListString, blobType);
            commandSetter.SetCommand(movement, configuration, moveBase);

            // Listeners receive the movement and the bitmask, but not the sync mark.
            injectionFacade.InjectionManager.Raise("MovementSynchronization", "OnSynchronizedMovement", GetInjectionParameters(movement, configuration.Bitmask));
        }

        /// <summary>
        ///     Unsynchronizes a given movement.
        /// </summary>
        /// <param name="blob">The blob.</param>
        /// <param name="moveBase">The movement base.</param>
        public void UnsynchronizeMovement(BlobBase blob, MovementBase moveBase)
        {
            MovementBlob movement = blob as MovementBlob;
            if (movement is null)
            {
                throw GetException<CodeGenerationException>("OnlyMovementBlobSupported");
            }

            FoldValueSetter.RemoveSyncComments(movement.BlobStartElement);
            // Removal order is comments, then parameters, then the command. The unsynchronized
            // event is raised only after all three are done.
            ParametersSetter.RemoveParameters(movement);
            commandSetter.RemoveCommand(movement, moveBase);

            injectionFacade.InjectionManager.Raise("MovementSynchronization", "OnUnsynchronizedMovement", new InjectionParameters { { "Movement", movement } });
        }

        /// <summary>
        ///     Gets the injection parameters.
        /// </summary>
        /// <param name="movementBlob">The movement blob.</param>
        /// <param name="bitmask">The bitmask.</param>
        /// <returns>The injection parameters.</returns>
        private static InjectionParameters GetInjectionParameters(MovementBlob movementBlob, int bitmask)
        {
            return new InjectionParameters { { "Movement", movementBlob }, { "SyncBitMask", bitmask } };
        }
    }
}
