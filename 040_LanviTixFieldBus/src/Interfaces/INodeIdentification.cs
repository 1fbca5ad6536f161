/*
 * Maps a selection identification string to a signal identifier.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface INodeIdentification
    {
        string GetSignalIdent(string selectionIdentification);
    }
}
