/*
 * Index and input flag of a Krc base signal.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface IKrcBaseSignalDescription
    {
        int Index { get; }
        bool Input { get; }
    }
}
