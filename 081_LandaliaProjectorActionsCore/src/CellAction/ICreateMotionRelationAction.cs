/*
 * Describes a generator action that links a parent and a child, given by id, with a motion
 * relation kind.
 */
namespace Landalia.Projector.ActionsCore.CellAction
{
    public interface ICreateMotionRelationAction : IGeneratorAction
    {
        string ParentId { get; set; }

        string ChildId { get; set; }

        MotionRelationType Type { get; set; }
    }
}
