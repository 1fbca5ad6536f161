/*
 * Raises a notification that carries a payload of type D and returns nothing.
 */
namespace BelneVel.Dtms.Base.Interfaces
{
    public interface IParametrizedNotifier<D>
    {
        void Notify(D data);
    }
}
