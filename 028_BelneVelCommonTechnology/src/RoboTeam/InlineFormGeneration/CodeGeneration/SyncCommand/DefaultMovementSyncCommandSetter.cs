namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand
{
    using System.Linq;
    using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
    using BelneVel.Common.Technology.MovementBasics;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;
    using BelneVel.Krl;
    using MovementBase = BelneVel.Common.Technology.MovementBasics.MovementBase;

    /// <summary>
    ///     Utility class used to set and unset the commands associated with advancing inline modules.
    /// </summary>
    public class DefaultMovementSyncCommandSetter : ICommandSetter
    {
        /// <summary>
        ///     Removes the sync command line from <paramref name="movement" />.
        /// </summary>
        /// <param name="movement">The movement.</param>
        /// <param name="moveBase">The operation of the candidate.</param>
        public void RemoveCommand(BlobBase movement, MovementBase moveBase)
        {
            // Only the first matching SYNCCMD in the movement fold is removed.
            Statement syncCommand = movement.MovementFold.FirstOrDefault(s => RegexRepository.DefaultMotionSyncCommand.IsMatch(s.ToKrl()));
            if (syncCommand != null)
            {
                movement.Statements.Remove(syncCommand);
            }
        }

        /// <summary>
        ///     Sets the synchronization command.
        /// </summary>
        /// <param name="movement">The movement.</param>
        /// <param name="synchronizeConfiguration">The synchronize configuration.</param>
        /// <param name="moveBase">The operation.</param>
        public void SetCommand(BlobBase movement, SyncConfiguration synchronizeConfiguration, MovementBase moveBase)
        {
            // Removing first keeps at most one sync command per movement when this is called
            // again.
            this.RemoveCommand(movement, moveBase);
            // An empty mark, or the literal "SyncLabel", is written as a single space.
            string syncMark = string.IsNullOrEmpty(synchronizeConfiguration.SyncMark) || synchronizeConfiguration.SyncMark == "SyncLabel" ? " " : synchronizeConfiguration.SyncMark;

            BelneVel.Common.Technology.Krl.StatementList newList = new BelneVel.Common.Technology.Krl.StatementList();
            newList.AddCall("SYNCCMD", new Id { Name = "#MotionSync" }, syncMark, synchronizeConfiguration.Bitmask);

            // The call is inserted directly before the defining statement. If that statement is
            // not in Statements, IndexOf returns -1 and Insert throws.
            movement.Statements.Insert(movement.Statements.IndexOf(movement.DefiningStatement), newList[0]);
        }
    }
}
