using System.ComponentModel;
using JetBrains.Annotations;

namespace BelneVel.ProjectAnalysis.Ioc
{
    /// <summary>
    /// The ILifetime interface defines the API for setting the lifetime
    /// for a type that should be created by the container.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ILifetime : IFluentInterface
    {
        /// <summary>
        /// Sets the lifetime for the specific type.
        /// </summary>
        /// <param name="lifetime">The new lifetime of the specific type.</param>
        void WithLifetime([UsedImplicitly] Lifetime lifetime);
    }
}
