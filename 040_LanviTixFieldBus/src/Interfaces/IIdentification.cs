/*
 * Exposes a string identifying the item for selection.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface IIdentification
    {
        string SelectionIdentification { get; }
    }
}
