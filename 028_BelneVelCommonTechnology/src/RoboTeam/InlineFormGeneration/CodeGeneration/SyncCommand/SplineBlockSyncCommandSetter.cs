namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand
{
    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.RoboTeam.Exceptions;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;
    using BelneVel.Krl;
    using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;

    using static BelneVel.Common.Technology.RoboTeam.Exceptions.ExceptionHelper;

    /// <summary>
    ///     Used for synchronizing spline blocks.
    /// </summary>
    public class SplineBlockSyncCommandSetter : ICommandSetter
    {
        /// <summary>
        ///     Removes the sync parameter from <paramref name="movement" /> to unsynchronize it.
        /// </summary>
        /// <param name="movement">The value to be unsynchronized.</param>
        /// <param name="moveBase">The value possibly needed for describing the movement.</param>
        public void RemoveCommand(BlobBase movement, MovementBase moveBase)
        {
            Spline spline = movement.DefiningStatement as Spline;
            if (spline is null)
            {
                throw GetException<CodeGenerationException>("WrongMovementType", movement.DefiningStatement.GetType().ToString());
            }

            // An early return when there are no assignments skips the two filtering passes.
            if (spline.Assignments.Count == 0)
            {
                return;
            }

            // The list is matched against KRL output with an anchored pattern, so the assignment
            // must render starting with $Sync_List.
            spline.Assignments.RemoveAll(a => RegexRepository.SplineSyncList.IsMatch(a.ToKrl()));
            spline.Assignments.RemoveAll(a => RegexRepository.SplineSyncMark.IsMatch(a.ToKrl()));
        }

        /// <summary>
        ///     Sets the command used by spline blocks.
        /// </summary>
        /// <param name="movement">The movement to be synchronized.</param>
        /// <param name="synchronizeConfiguration">The sync configuration.</param>
        /// <param name="moveBase">The value possibly needed for describing the movement.</param>
        /// <exception cref="CodeGenerationException">Is thrown if the wrong type of the value is given.</exception>
        public void SetCommand(BlobBase movement, SyncConfiguration synchronizeConfiguration, MovementBase moveBase)
        {
            Spline spline = movement.DefiningStatement as Spline;
            if (spline is null)
            {
                throw GetException<CodeGenerationException>("WrongMovementType", movement.DefiningStatement.GetType().ToString());
            }

            // Removal runs after the type check and before the adds, so exactly one mark and one
            // list assignment remain.
            this.RemoveCommand(movement, moveBase);

            spline.Assignments.Add(KrlHelper.GetSplineSyncMarkAssignment(synchronizeConfiguration.SyncMark));
            // The mark assignment is added before the list assignment.
            spline.Assignments.Add(KrlHelper.GetSplineSyncListAssignment(synchronizeConfiguration.Bitmask));
        }
    }
}
