/*
 * Receives parameters of type T one at a time through SetParameter.
 */
namespace BelneVel.Dtms.Base.Persistency
{
    public interface IParameterCollector<T>
    {
        void SetParameter(T parameter);
    }
}
