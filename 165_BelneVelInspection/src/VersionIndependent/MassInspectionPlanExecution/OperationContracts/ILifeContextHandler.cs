/*
 * Offers two initializers for an ILifetimeContext, one named for the environment and one for the
 * run.
 */
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface ILifeContextHandler
    {
        void EnvironmentInitialize(ILifetimeContext lifetimeContext);

        void RunInitialize(ILifetimeContext lifetimeContext);
    }
}
