namespace BelneVel.CoreUtil.DependencyInjection
{
    /// <summary>
    /// A registration of a service, to be given a name or a lifetime.
    /// </summary>
    public interface IContainerEntry : ILifetime
    {
        ILifetime Named(string name);
    }
}
