/*
 * A bus node that also exposes its wrapped source object, untyped.
 */
namespace LanviTix.FieldBus.Wov.Interfaces
{
    using LanviTix.FieldBus.Interfaces;

    public interface IProjectBusNode : INode, IIdentification
    {
        object Original { get; }
    }
}
