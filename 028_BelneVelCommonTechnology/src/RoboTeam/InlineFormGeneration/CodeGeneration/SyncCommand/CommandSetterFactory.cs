namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand
{
    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;

    /// <summary>
    ///     Factory for retrieving an <see cref="ICommandSetter" />.
    /// </summary>
    public class CommandSetterFactory : ICommandSetterFactory
    {
        /// <summary>
        ///     Gets the command setter for the given movement.
        /// </summary>
        /// <param name="blob">The blob.</param>
        /// <returns>The command setter.</returns>
        public ICommandSetter GetCommandSetter(BlobBase blob)
        {
            switch (blob)
            {
                // A movement whose statement is not a spline movement gets the SYNCCMD call
                // setter. A spline movement gets the segment setter.
                case MovementBlob movement when !MovementInfoProvider.IsSplineMovement(blob.DefiningStatement):
                    return new DefaultMovementSyncCommandSetter();
                case MovementBlob movement:
                    return new SplineSyncCommandSetter();
                default:
                    // Every blob that is not a movement, including null, falls through to the
                    // spline block setter.
                    return new SplineBlockSyncCommandSetter();
            }
        }
    }
}
