/*
 * The two command kinds: a local update or a parent update.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand
{
    public enum CommandType
    {
        LocalUpdate,
        ParentUpdate
    }
}
