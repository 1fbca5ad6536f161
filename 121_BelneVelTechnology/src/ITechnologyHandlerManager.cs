using JetBrains.Annotations;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Technology
{
    /// <summary>
    /// This defines a manager for technology handlers.
    /// </summary>
    public interface ITechnologyHandlerManager
    {
        /// <summary>
        /// This returns the technology handler registered for the given file path.
        /// </summary>
        [CanBeNull]
        ITechnologyHandler GetTechnologyHandler([NotNull] string path);
    }
}
