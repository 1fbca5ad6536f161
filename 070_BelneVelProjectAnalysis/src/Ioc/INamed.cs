using System.ComponentModel;
using JetBrains.Annotations;

namespace BelneVel.ProjectAnalysis.Ioc
{
    /// <summary>
    /// The INamed interface defines the API for setting further options
    /// for a type that should be created by the container.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamed : IFluentInterface
    {
        /// <summary>
        /// Sets an explicit name for the  created type
        /// </summary>
        /// <param name="name">The name of the type. NotNull, NotEmpty</param>
        /// <returns>Further refinement of the created type.</returns>
        ILifetime Named([UsedImplicitly(ImplicitUseTargetFlags.WithMembers)] string name);
    }
}
