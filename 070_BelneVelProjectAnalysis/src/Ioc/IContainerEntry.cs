namespace BelneVel.ProjectAnalysis.Ioc
{
    /// <summary>
    /// A registration of the container, to be given a name or a lifetime.
    /// </summary>
    public interface IContainerEntry : INamed, ILifetime
    {
    }
}
