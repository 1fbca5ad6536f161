namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// A holder of callbacks that hands them on to another registry.
    /// </summary>
    public interface ICallbackRegistryInternal
    {
        /// <summary>Registers all held callbacks to the given registry.</summary>
        void Register(ICallbackRegistry registry);
    }
}
