/*
 * CanActivate is a query. Activate takes a progress sink and a cancellation token.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    using System.Threading;

    public interface ICanActivateConfiguration
    {
        void Activate(ITargetProgress progress, CancellationToken token);
        bool CanActivate();
    }
}
