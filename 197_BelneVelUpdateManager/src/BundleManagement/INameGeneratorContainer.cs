/*
 * Keeps name generators by name; creating one takes providers of reserved names, and both calls
 * report success through the return value.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement
{
    public interface INameGeneratorContainer
    {
        bool TryCreateNameGenerator([NotNull] string name,
            [NotNull] IEnumerable<IReservedNameProvider> reservedNameProviders, out INameGenerator nameGenerator);

        bool TryGetNameGenerator([NotNull] string name, out INameGenerator nameGenerator);
    }
}
