namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Synchronizers
{
    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.Common.Injection;
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.RoboTeam.Exceptions;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;
    using BelneVel.Krl;
    using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;

    using static BelneVel.Common.Technology.RoboTeam.Exceptions.ExceptionHelper;

    /// <summary>
    ///     Synchronizer handling spline blocks.
    /// </summary>
    public class SplineBlockSynchronizer : IMovementSynchronizer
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
        ///     The synchronizer factory
        /// </summary>
        private readonly ISynchronizerFactory synchronizerFactory;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SplineBlockSynchronizer" /> class.
        /// </summary>
        /// <param name="synchronizerFactory">The factory used for retrieving the synchronizer of the sub-movements.</param>
        /// <param name="commandSetter">The command setter used for setting the command in any sync step.</param>
        /// <param name="injectionFacade">The injection facade used to raise changes.</param>
        public SplineBlockSynchronizer(ISynchronizerFactory synchronizerFactory, ICommandSetter commandSetter, IInjectionFacade injectionFacade)
        {
            this.synchronizerFactory = synchronizerFactory;
            this.commandSetter = commandSetter;
            this.injectionFacade = injectionFacade;
        }

        /// <summary>
        ///     Synchronizes the given spline block by synchronizing all the contained spline segments.
        /// </summary>
        /// <param name="blob">The blob representing a spline block.</param>
        /// <param name="syncConfiguration">The configuration of the synchronization.</param>
        /// <param name="moveBase">The operation to be synchronized.</param>
        public void SynchronizeMovement(BlobBase blob, SyncConfiguration syncConfiguration, MovementBase moveBase)
        {
            SplineBlockBlob splineBlock = blob as SplineBlockBlob;
            if (splineBlock is null)
            {
                throw GetException<CodeGenerationException>("OnlySplineBlobSupported");
            }

            // Old sync comments are removed before the new ones
            // are appended.
            FoldValueSetter.RemoveSyncComments(splineBlock.BlobStartElement);
            FoldValueSetter.AppendSyncComments(splineBlock.BlobStartElement, syncConfiguration.SyncMark, syncConfiguration.DisplaySyncListString, BlobTypes.SplineBlock);
            commandSetter.SetCommand(splineBlock, syncConfiguration, moveBase);
            // Children are updated after the block's own command is set. Only children with a
            // non-empty mark from the facade are resynchronized.
            UpdateChildren(syncConfiguration, splineBlock);

            injectionFacade.InjectionManager.Raise("MovementSynchronization", "OnSynchronizedSplineBlock", GetInjectionParameters(blob, syncConfiguration));
        }

        /// <summary>
        ///     Unsynchronizes a given movement.
        /// </summary>
        /// <param name="blob">The blob.</param>
        /// <param name="moveBase">The operation to be unsynchronized.</param>
        public void UnsynchronizeMovement(BlobBase blob, MovementBase moveBase)
        {
            SplineBlockBlob splineBlock = blob as SplineBlockBlob;

            if (splineBlock is null)
            {
                throw GetException<CodeGenerationException>("OnlyMovemetsHoldingBlobSupported");
            }

            FoldValueSetter.RemoveSyncComments(splineBlock.BlobStartElement);
            ParametersSetter.RemoveParameters(splineBlock);
            commandSetter.RemoveCommand(blob, moveBase);

            foreach (MovementBlob splineMovement in splineBlock.Movements)
            {
                IMovementSynchronizer synchronizer = synchronizerFactory.GetSynchronizer(splineMovement);
                // Each child is unsynchronized through its own synchronizer, with no MovementBase,
                // so child command setters get a null moveBase.
                synchronizer.UnsynchronizeMovement(splineMovement, null);
            }

            // The cast throws InvalidCastException if the defining statement is not a Spline.
            Spline spline = (Spline)splineBlock.DefiningStatement;
            // The spline entries are rebuilt from the blob's current SplineEntries. Every element
            // must be a SplineEntry or the conversion throws.
            spline.Entries.Clear();
            spline.Entries.AddRange(splineBlock.SplineEntries.ConvertAll(s => (SplineEntry)s));

            injectionFacade.InjectionManager.Raise("MovementSynchronization", "OnUnsynchronizedSplineBlock", new InjectionParameters { { "SplineBlock", blob } });
        }

        /// <summary>
        ///     Gets the injection parameters.
        /// </summary>
        /// <param name="blob">The blob.</param>
        /// <param name="syncConfiguration">The synchronize configuration.</param>
        /// <returns>The injection parameters.</returns>
        private static InjectionParameters GetInjectionParameters(BlobBase blob, SyncConfiguration syncConfiguration)
        {
            return new InjectionParameters
                       {
                           { "SplineBlock", blob },
                           { "SyncMark", syncConfiguration.SyncMark },
                           { "SyncBitMask", syncConfiguration.Bitmask }
                       };
        }

        /// <summary>
        ///     Updates the children.
        /// </summary>
        /// <param name="syncConfiguration">The synchronize configuration.</param>
        /// <param name="splineBlock">The spline block.</param>
        private void UpdateChildren(SyncConfiguration syncConfiguration, SplineBlockBlob splineBlock)
        {
            foreach (MovementBlob splineMovement in splineBlock.Movements)
            {
                string syncMark = this.injectionFacade.GetSyncMarkForSplMovement(splineMovement);
                if (!string.IsNullOrEmpty(syncMark))
                {
                    IMovementSynchronizer movementSynchronizer = this.synchronizerFactory.GetSynchronizer(splineMovement);
                    // ParentUpdate lets a mark already present in the child's parameters take
                    // priority over the facade mark. The bitmask and list strings come from the
                    // block. A null synchronizer is skipped.
                    movementSynchronizer?.SynchronizeMovement(
                        splineMovement,
                        new SyncConfiguration
                            {
                                Bitmask = syncConfiguration.Bitmask,
                                SyncListString = syncConfiguration.SyncListString,
                                SyncMark = syncMark,
                                CommandType = CommandType.ParentUpdate,
                                DisplaySyncListString = syncConfiguration.DisplaySyncListString
                            },
                        null);
                }
            }
        }
    }
}
