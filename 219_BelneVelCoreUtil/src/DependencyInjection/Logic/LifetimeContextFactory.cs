namespace BelneVel.CoreUtil.DependencyInjection.Logic
{
    /// <summary>
    /// Creates a <see cref="LifetimeContext"/> over the given container.
    /// </summary>
    public class LifetimeContextFactory : ILifetimeContextFactory
    {
        public ILifetimeContext CreateContext(IExtendedContainer container)
        {
            return new LifetimeContext(container);
        }
    }
}
