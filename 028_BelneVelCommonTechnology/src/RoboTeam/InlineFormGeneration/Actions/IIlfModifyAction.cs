/*
 * A single change to an inline form, run by calling Execute.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public interface IIlfModifyAction
    {
        void Execute();
    }
}
