namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Synchronizers
{
    using System;
    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    ///     Factory used to create synchronizers handling movements.
    /// </summary>
    public class SynchronizerFactory : ISynchronizerFactory
    {
        /// <summary>
        ///     A factory creating command setters.
        /// </summary>
        private readonly ICommandSetterFactory commandSetterFactory;

        /// <summary>
        ///     The injection repository used to propagate changes.
        /// </summary>
        private readonly IInjectionFacade injectionFacade;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SynchronizerFactory" /> class.
        /// </summary>
        /// <param name="injectionFacade">The injection facade.</param>
        /// <param name="commandSetterFactory">The command setter factory.</param>
        public SynchronizerFactory(IInjectionFacade injectionFacade, ICommandSetterFactory commandSetterFactory)
        {
            this.injectionFacade = injectionFacade;
            this.commandSetterFactory = commandSetterFactory;
        }

        /// <summary>
        ///     Creates a synchronizer strategy on the basis of the given target.
        /// </summary>
        /// <param name="blob">The target to be synchronized.</param>
        /// <returns>The synchronizer.</returns>
        public IMovementSynchronizer GetSynchronizer(BlobBase blob)
        {
            // The command setter is chosen before the type check, so an unsupported blob reaches
            // CommandSetterFactory first.
            ICommandSetter commandSetter = this.commandSetterFactory.GetCommandSetter(blob);
            switch (blob)
            {
                // SplineBlockBlob is tested first. Keep this order if SplineBlockBlob derives from
                // MovementBlob, otherwise block blobs would get a MovementSynchronizer.
                case SplineBlockBlob _:
                    // The factory passes itself in so the block can create synchronizers for its
                    // children.
                    return new SplineBlockSynchronizer(this, commandSetter, this.injectionFacade);
                case MovementBlob _:
                    return new MovementSynchronizer(commandSetter, this.injectionFacade);
                default:
                    // A null blob throws NullReferenceException here, not NotSupportedException.
                    throw new NotSupportedException($"Blob {blob.GetType()} not supported");
            }
        }
    }
}
