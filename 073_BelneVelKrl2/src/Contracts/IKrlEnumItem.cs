/*
 * Node contract for one enum item, identified only by its name.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEnumItem : IKrlNode
    {
        string Name { get; }
    }
}
