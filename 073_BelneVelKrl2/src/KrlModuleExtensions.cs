using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl2
{
    public static class KrlModuleExtensions
    {
        /// <summary>
        /// Gets the parameter of the given <see cref="IKrlModule"/> by name.
        /// The file path is used to find the correct file (src, dat) and its parameter.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="name">The parameter name.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>The parameter</returns>
        public static IKrlFileHeaderParameter GetParameter(this IKrlModule module, string name, string filePath)
        {
            if (module == null)
                throw new ArgumentNullException(nameof(module));
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));

            // Any path not recognised as a dat file, including a path with an unknown extension,
            // falls back to the source file's parameters.
            if (!KrlExtensions.IsDatFile(filePath))
                return module.SourceFile.GetParameter(name);
            return module.DatFile.GetParameter(name);
        }

        /// <summary>
        /// Gets other <see cref="IKrlModule"/>s of the model this module belongs to.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>The found modules.</returns>
        public static IEnumerable<IKrlModule> GetOtherModules(this IKrlModule module)
        {
            if (module == null)
                throw new ArgumentNullException(nameof(module));
            // A module outside any model has no other modules, so the sequence is empty instead of
            // failing on a null Model.
            if (!module.HasModel)
                yield break;

            // Equals rather than reference comparison, so the module itself is skipped by whatever
            // equality its type defines; the sequence is lazy and re-reads the model's modules on
            // every enumeration.
            foreach (var otherModule in module.Model.GetModules())
                if (!Equals(module, otherModule))
                    yield return otherModule;
        }

        /// <summary>
        /// Gets other <see cref="IKrlModule"/>s of the model this module belongs to.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The found modules.</returns>
        public static IEnumerable<IKrlModule> GetOtherModules(this IKrlModule module, Predicate<IKrlModule> filter)
        {
            if (module == null)
                throw new ArgumentNullException(nameof(module));
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            return GetOtherModules(module).Where(m => filter(m));
        }

        /// <summary>
        /// Determines whether the modules has <see cref="IKrlModule.DatFile"/> and it is public.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns><c>true</c> if it has a public <see cref="IKrlModule.DatFile"/>, otherwise <c>false</c>.</returns>
        public static bool HasPublicDatFile(this IKrlModule module)
        {
            if (module == null)
                throw new ArgumentNullException(nameof(module));
            // A missing declaration list counts as not public.
            return module.DeclarationList?.Public ?? false;
        }

        /// <summary>
        /// Caches per node and key in the owning model only when that model implements IKrlCache;
        /// otherwise create runs on every call and nothing is stored.
        /// </summary>
        internal static T GetOrAddCachedValueFromModel<T>(this IKrlNode node, string key, Func<T> create)
        {
            if (node.Module?.Model is IKrlCache cache)
                return cache.GetOrAdd(node, key, create);
            return create();
        }

        internal static T GetOrAddCachedValueFromModel<T>(this IKrlFile krlFile, string key, Func<T> create)
        {
            // Files that are not nodes cannot be keyed in the cache, so their value is always
            // recomputed.
            if (krlFile is IKrlNode krlNode)
                return krlNode.GetOrAddCachedValueFromModel(key, create);
            return create();
        }
    }
}
