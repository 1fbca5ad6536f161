namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand
{
    using JetBrains.Annotations;
    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.RoboTeam.Exceptions;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;
    using BelneVel.Krl;
    using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;

    using static BelneVel.Common.Technology.RoboTeam.Exceptions.ExceptionHelper;

    /// <summary>
    ///     Used for synchronizing spline movements.
    /// </summary>
    public class SplineSyncCommandSetter : ICommandSetter
    {
        /// <summary>
        ///     Removes the sync parameter from <paramref name="movement" /> to unsynchronize it.
        /// </summary>
        /// <param name="movement">The non null value to be unsynchronized.</param>
        /// <param name="moveBase">The value possibly needed for describing the movement.</param>
        public void RemoveCommand([NotNull] BlobBase movement, MovementBase moveBase)
        {
            SplineSegment splineSegment = movement.DefiningStatement as SplineSegment;
            if (splineSegment is null)
            {
                throw GetException<CodeGenerationException>("WrongMovementType", movement.DefiningStatement.GetType().ToString());
            }

            if (splineSegment.Assignments.Count == 0)
            {
                return;
            }

            SplineBase splineBase = moveBase as SplineBase;
            // Inside a spline or PTP spline fold the list assignment is left alone, matching
            // SetCommand, which does not add one there. A null or non-spline moveBase also leaves
            // the list untouched.
            if (splineBase != null && !splineBase.IsOnSplineFold && !splineBase.IsOnPtpSplineFold)
            {
                // This uses ToString, not ToKrl as the block setter does, so the patterns match
                // only if ToString renders the KRL text.
                splineSegment.Assignments.RemoveAll(a => RegexRepository.SplineSyncList.IsMatch(a.ToString()));
            }

            // The sync mark is removed whatever the fold state.
            splineSegment.Assignments.RemoveAll(a => RegexRepository.SplineSyncMark.IsMatch(a.ToString()));
        }

        /// <summary>
        ///     Sets the command used for synchronizing spline movements.
        /// </summary>
        /// <param name="movement">The movement to be synchronized.</param>
        /// <param name="synchronizeConfiguration">The value to set the spline sync mark.</param>
        /// <param name="moveBase">The value possibly needed</param>
        public void SetCommand(BlobBase movement, SyncConfiguration synchronizeConfiguration, MovementBase moveBase)
        {
            SplineSegment splineSegment = movement.DefiningStatement as SplineSegment;
            if (splineSegment is null)
            {
                throw GetException<CodeGenerationException>("WrongMovementType", movement.DefiningStatement.GetType().ToString());
            }

            this.RemoveCommand(movement, moveBase);
            splineSegment.Assignments.Add(KrlHelper.GetSplineSyncMarkAssignment(synchronizeConfiguration.SyncMark));
            SplineBase splineBase = moveBase as SplineBase;
            if (splineBase != null && !splineBase.IsOnSplineFold && !splineBase.IsOnPtpSplineFold)
            {
                // Segments inside a fold get only a mark. Outside a fold they also carry the
                // bitmask list.
                splineSegment.Assignments.Add(KrlHelper.GetSplineSyncListAssignment(synchronizeConfiguration.Bitmask));
            }
        }
    }
}
