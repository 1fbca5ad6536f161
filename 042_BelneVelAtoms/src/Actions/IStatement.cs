namespace BelneVel.Atoms.Actions
{
    /// <summary>
    /// A statement of a job, path or statement list.
    /// </summary>
    public interface IStatement : INamedDomainObject
    {
    }
}
