/*
 * A signal that also carries an integer index.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface IProjectKrcSignal : ISignal, IIdentification
    {
        int Index { get; }
    }
}
