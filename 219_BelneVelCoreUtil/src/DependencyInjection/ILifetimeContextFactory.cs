namespace BelneVel.CoreUtil.DependencyInjection
{
    /// <summary>
    /// Creates lifetime contexts: registrations in a container that last as long as the context.
    /// </summary>
    public interface ILifetimeContextFactory
    {
        ILifetimeContext CreateContext(IExtendedContainer container);
    }
}
