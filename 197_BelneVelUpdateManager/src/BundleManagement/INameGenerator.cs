using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement
{
    /// <summary>
    /// Hands out and reserves names so two items never share one.
    /// </summary>
    public interface INameGenerator
    {
        /// <summary>
        /// Returns the reserved name.
        /// </summary>
        [NotNull]
        string Name { get; }

        /// <summary>
        /// Generates the next free name.
        /// </summary>
        [CanBeNull]
        string Generate();

        /// <summary>
        /// Releases the reserved name.
        /// </summary>
        bool Release(string name);

        /// <summary>
        /// Reserves a specific name.
        /// </summary>
        bool Reserve(string name);

        /// <summary>
        /// Returns true if both NameGenerators have reserved the given name.
        /// </summary>
        bool IsReserved(string name);
    }
}
