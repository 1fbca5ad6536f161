namespace BelneVel.Krl.CodeGeneration
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Type cache for krl predefined and composed custom types.
    /// </summary>
    internal class KrlTypeCache
    {
        private readonly IPredefinedTypesProvider provider;

        public KrlTypeCache(IPredefinedTypesProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// Gets or sets a cache for predefined types when executed in only-declaration-mode.
        /// </summary>
        /// <value>
        /// The cached predefined types.
        /// </value>
        protected Dictionary<string, KrlDataTypes.KrlComposedCustomTypeClass> CachedPredefinedTypes { get; set; }

        /// <summary>
        /// Fills the types found in cache or the buffer and provides type information for this run.
        /// </summary>
        /// <param name="createDataTypesInPredefinedTypesDictionary">The create declaration method.</param>
        /// <param name="predefinedTypesDictionary">The predefined types dictionary.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        internal void FillTypesFromCache(
            Action<List<Declaration>> createDataTypesInPredefinedTypesDictionary,
            Dictionary<string, KrlDataTypes.KrlComposedCustomTypeClass> predefinedTypesDictionary)
        {
            if (createDataTypesInPredefinedTypesDictionary == null)
            {
                throw new ArgumentNullException("createDataTypesInPredefinedTypesDictionary");
            }

            if (predefinedTypesDictionary == null)
            {
                throw new ArgumentNullException("predefinedTypesDictionary");
            }

            // The first call builds the types through the callback and snapshots the resulting
            // dictionary; later calls skip the provider and copy the snapshot back in. The
            // callback is expected to fill predefinedTypesDictionary, since its contents are what
            // gets cached.
            if (CachedPredefinedTypes == null)
            {
                createDataTypesInPredefinedTypesDictionary(this.provider.GetPredefinedTypes().DeclarationList.Items);
                // Sized to the current count so the snapshot copy needs no regrowth. The values
                // are the same type objects, not copies, so later runs share them.
                CachedPredefinedTypes = new Dictionary<string, KrlDataTypes.KrlComposedCustomTypeClass>(predefinedTypesDictionary.Count);
                CopyDictionary(predefinedTypesDictionary, CachedPredefinedTypes);
            }
            else
            {
                this.FillFromCache(predefinedTypesDictionary);
            }
        }

        /// <summary>
        /// Overwrites existing keys in the target and leaves keys absent from the source untouched,
        /// so a target may hold more than the source afterwards.
        /// </summary>
        private static void CopyDictionary(Dictionary<string, KrlDataTypes.KrlComposedCustomTypeClass> source, Dictionary<string, KrlDataTypes.KrlComposedCustomTypeClass> target)
        {
            foreach (var item in source)
            {
                target[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Only reached once the cache exists through FillTypesFromCache, but guards against direct
        /// use before initialization.
        /// </summary>
        private void FillFromCache(Dictionary<string, KrlDataTypes.KrlComposedCustomTypeClass> predefinedTypesDictionary)
        {
            if (this.CachedPredefinedTypes == null)
            {
                throw new InvalidOperationException("The cache was not initialized. Use FillTypesFromCache() first.");
            }
            
            CopyDictionary(this.CachedPredefinedTypes, predefinedTypesDictionary);
        }
    }
}
