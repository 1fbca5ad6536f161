/*
 * Keeps one name generator per base name, creating a SequentialNameGenerator on request and
 * handing back the stored one for later lookups. Names are dictionary keys with the default string
 * comparer, so lookup is exact and case-sensitive. A blank name throws ArgumentNullException in
 * both methods.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement
{
    [UsedImplicitly]
    internal class NameGeneratorContainer : INameGeneratorContainer
    {
        private readonly Dictionary<string, INameGenerator> nameGenerators;

        public NameGeneratorContainer()
        {
            nameGenerators = new Dictionary<string, INameGenerator>();
        }

        public bool TryGetNameGenerator(string name, out INameGenerator nameGenerator)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));

            return nameGenerators.TryGetValue(name, out nameGenerator);
        }

        public bool TryCreateNameGenerator(
            string name,
            IEnumerable<IReservedNameProvider> reservedNameProviders,
            out INameGenerator nameGenerator)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));
            if (reservedNameProviders == null) throw new ArgumentNullException(nameof(reservedNameProviders));

            // When a generator already exists, it comes back through the out parameter with false,
            // and the given providers are ignored.
            if (nameGenerators.TryGetValue(name, out nameGenerator)) return false;
            nameGenerator = new SequentialNameGenerator(name, reservedNameProviders);
            nameGenerators.Add(name, nameGenerator);
            return true;
        }
    }
}
