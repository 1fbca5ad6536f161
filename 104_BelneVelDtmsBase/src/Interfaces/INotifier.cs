/*
 * Raises a notification that carries no payload and returns a bool result.
 */
namespace BelneVel.Dtms.Base.Interfaces
{
    public interface INotifier
    {
        bool Notify();
    }
}
