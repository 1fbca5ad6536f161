/*
 * Exposes a signal's original selection identification string.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface ISignalIdentification
    {
        string OriginalSelectionIdentification { get; }
    }
}
