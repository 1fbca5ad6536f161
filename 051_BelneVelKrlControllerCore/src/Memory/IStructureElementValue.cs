/*
 * One named member of a structure value. Its Value is untyped and may be any value object.
 */
namespace BelneVel.KrlController.Core.Memory
{
    public interface IStructureElementValue
    {
        string Name { get; }

        object Value { get; }
    }
}
