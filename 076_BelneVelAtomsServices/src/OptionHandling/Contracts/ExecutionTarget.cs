/*
 * Names where an option action runs; KRC is an alias of Krc.
 */
namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public enum ExecutionTarget
    {
        All = 0,
        Project = 1,
        Krc = 2,
        KRC = Krc,
    }
}
