using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.TransformationService
{
    /// <summary>
    /// Provides transformation relevant data
    /// </summary>
    public interface ISymbolService
    {
        /// <summary>
        /// Creates the symbol for the given controller.
        /// </summary>
        string GetVariableNameForController([NotNull] IDeviceController controller, [NotNull] IDomainObject target,
            [NotNull] string property);

        /// <summary>
        /// Checks if the given domain object has to be symbolized.
        /// </summary>
        bool HasSymbolsFor([NotNull] IDomainObject target);
    }
}
