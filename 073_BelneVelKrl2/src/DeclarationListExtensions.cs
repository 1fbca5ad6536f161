namespace BelneVel.Krl2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Krl2.Annotations;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Extensions for the <see cref="IDeclarationList"/>.
    /// </summary>
    public static class DeclarationListExtensions
    {
        /// <summary>
        /// Gets all array initializations from the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <returns>List of array initializations.</returns>
        /// <exception cref="ArgumentNullException">If argument <paramref name="declarationList"/> is <c>null</c>.</exception>
        public static IEnumerable<IKrlArrayInitialization> GetArrayInitializations(
            [NotNull] this IDeclarationList declarationList)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            // Enumeration is deferred, but the null check above also runs only when the result is
            // first enumerated.
            foreach (var item in declarationList.OfType<IKrlArrayInitialization>())
            {
                yield return item;
            }
        }

        /// <summary>
        /// Gets all array initializations with a specific <paramref name="name"/> from the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="name">name of the array.</param>
        /// <returns>List of array initializations.</returns>
        /// <exception cref="ArgumentNullException">If argument <paramref name="declarationList"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If argument <paramref name="name"/> is <c>null</c>.</exception>
        public static IEnumerable<IKrlArrayInitialization> GetArrayInitializations(
            [NotNull] this IDeclarationList declarationList,
            string name)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Matching is case-insensitive because KRL identifiers are not case-sensitive.
            foreach (var item in declarationList
                                 .OfType<IKrlArrayInitialization>()
                                 .Where(x => string.Equals(x.ArrayName, name, StringComparison.OrdinalIgnoreCase)))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Gets the enum declaration by <paramref name="name"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="name">The name of the enum declaration.</param>
        /// <returns>The declaration.</returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If the <paramref name="name"/> is <c>null</c>.</exception>
        public static IKrlEnumDeclaration GetEnumDeclaration(
            [NotNull] this IDeclarationList declarationList,
            [NotNull] string name)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Returns null when no enum has that name; only the first match is returned if names
            // repeat.
            return declarationList.OfType<IKrlEnumDeclaration>()
                                  .FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets all enum declarations in <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <returns>A bunch of enum declarations.</returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        public static IEnumerable<IKrlEnumDeclaration> GetEnumDeclarations([NotNull] this IDeclarationList declarationList)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            return declarationList.OfType<IKrlEnumDeclaration>();
        }

        /// <summary>
        /// Gets all enum declarations in <paramref name="declarationList"/> which matching the filter.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="filter">The filter which each item should match.</param>
        /// <returns>A bunch of enum declarations.</returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If the <paramref name="filter"/> is <c>null</c>.</exception>
        public static IEnumerable<IKrlEnumDeclaration> GetEnumDeclarations([NotNull] this IDeclarationList declarationList, [NotNull] Predicate<IKrlEnumDeclaration> filter)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Enumerates lazily; the filter runs once per enum when the result is iterated.
            return declarationList.GetEnumDeclarations().Where(x => filter(x));
        }

        /// <summary>
        /// Get the structure declaration by <paramref name="name"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="name">Name of the declaration to find.</param>
        /// <returns>The structure declaration.</returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If the <paramref name="name"/> is <c>null</c>.</exception>
        public static IKrlStrucDeclaration GetStrucDeclaration([NotNull] this IDeclarationList declarationList, [NotNull] string name)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return declarationList.OfType<IKrlStrucDeclaration>()
                                  .FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the structure declarations.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <returns>List of structure declarations.</returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        public static IEnumerable<IKrlStrucDeclaration> GetStrucDeclarations([NotNull] this IDeclarationList declarationList)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            return declarationList.OfType<IKrlStrucDeclaration>();
        }

        /// <summary>
        /// Gets the type declaration by its exact name.
        /// </summary>
        /// <typeparam name="T">The value of the type.</typeparam>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="typeName">The exact name of the type.</param>
        /// <returns>The first type declaration where the name matches; otherwise <c>null</c>.</returns>
        /// <exception cref="System.ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        [CanBeNull]
        public static T GetTypeDeclaration<T>([NotNull] this IDeclarationList declarationList, string typeName) where T : class, ITypeDeclaration
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            foreach (var decl in declarationList.OfType<T>())
            {
                // A null typeName matches nothing and yields null instead of throwing.
                if (string.Equals(typeName, decl.Identifier.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return decl;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the enum declarations visible for the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="name">The name to filer.</param>
        /// <returns>Bunch of available enum declarations; otherwise <c>null</c> if no declarations matches to the filter.</returns>
        [CanBeNull]
        public static IKrlEnumDeclaration GetVisibleEnumDeclaration([NotNull] this IDeclarationList declarationList, string name)
        {
            // Local declarations come first, so a local enum wins over a global one of the same
            // name in another module.
            return declarationList.GetVisibleEnumDeclarations()
                                  .FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the enum declarations visible for the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <returns>Bunch of available enum declarations.</returns>
        [NotNull]
        public static IEnumerable<IKrlEnumDeclaration> GetVisibleEnumDeclarations([NotNull] this IDeclarationList declarationList)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            // Local enums are returned whether or not they are marked global; only enums from
            // other modules must be global.
            foreach (var item in declarationList.OfType<IKrlEnumDeclaration>())
            {
                yield return item;
            }

            foreach (var list in declarationList.GetOtherGlobalDeclarationLists())
            {
                // Only lists whose Public flag is set are searched, and within them only
                // declarations marked Global.
                var enums = list.OfType<IKrlEnumDeclaration>().Where(x => x.Global);
                foreach (var item in enums)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets the enum declaration visible for the <see cref="IDeclarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="name">Name which to look for</param>
        /// <returns>Bunch of available enum declarations; otherwise <c>null</c> if no data available.</returns>
        [CanBeNull]
        public static IKrlStrucDeclaration GetVisibleStrucDeclaration([NotNull] this IDeclarationList declarationList, string name)
        {
            return declarationList.GetVisibleStrucDeclarations()
                                  .FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the enum declarations visible for the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <returns>Bunch of available structure declarations.</returns>
        [NotNull]
        public static IEnumerable<IKrlStrucDeclaration> GetVisibleStrucDeclarations([NotNull] this IDeclarationList declarationList)
        {
            // Built-in structures are included by default.
            return declarationList.GetVisibleStrucDeclarations(true);
        }

        /// <summary>
        /// Gets the enum declarations visible for the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="includeBuildInTypes">Indicates whether to include the structures.</param>
        /// <returns>Bunch of available structure declarations.</returns>
        [NotNull]
        public static IEnumerable<IKrlStrucDeclaration> GetVisibleStrucDeclarations([NotNull] this IDeclarationList declarationList, bool includeBuildInTypes)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            if (includeBuildInTypes)
            {
                // Built-in structures come first, so a built-in type shadows a user type with the
                // same name in the single-result lookup.
                foreach (var item in declarationList.GetBuildInStructs())
                {
                    yield return item;
                }
            }

            foreach (var item in declarationList.OfType<IKrlStrucDeclaration>())
            {
                yield return item;
            }

            foreach (var list in declarationList.GetOtherGlobalDeclarationLists())
            {
                var structs = list.OfType<IKrlStrucDeclaration>().Where(x => x.Global);
                foreach (var item in structs)
                {
                    yield return item;
                }
            }
        }

        [NotNull]
        private static IEnumerable<IKrlStrucDeclaration> GetBuildInStructs([NotNull] this IDeclarationList declarationList)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            // Built-in structures are only available when the module belongs to a KrlModel;
            // otherwise none are yielded.
            if (declarationList.Module?.Model is KrlModel model)
            {
                // This file must exist when asked for STRUC declarations
                var operateModule = model.GetModuleInternal("$OPERATE");
                // The base type structures are taken from the "$OPERATE" module of the model.
                foreach (var item in StrucDeclaration.GetBaseTypesStructs(operateModule))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets the visible type declarations for the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <returns>Bunch of visible type declarations.</returns>
        [NotNull]
        public static IEnumerable<ITypeDeclaration> GetVisibleTypeDeclarations([NotNull] this IDeclarationList declarationList)
        {
            return declarationList.GetVisibleTypeDeclarations(true);
        }

        /// <summary>
        /// Gets the visible type declarations for the <paramref name="declarationList"/>.
        /// </summary>
        /// <param name="declarationList">The declaration list.</param>
        /// <param name="includeBuildInTypes">Indicates whether to include the structures.</param>
        /// <returns>Bunch of visible type declarations.</returns>
        [NotNull]
        public static IEnumerable<ITypeDeclaration> GetVisibleTypeDeclarations([NotNull] this IDeclarationList declarationList, bool includeBuildInTypes)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            if (includeBuildInTypes)
            {
                foreach (var item in declarationList.GetBuildInStructs())
                {
                    yield return item;
                }
            }

            // Returns every local type declaration, enums and structures alike, regardless of the
            // Global flag.
            foreach (var item in declarationList.OfType<ITypeDeclaration>())
            {
                yield return item;
            }

            foreach (var list in declarationList.GetOtherGlobalDeclarationLists())
            {
                var structs = list.OfType<ITypeDeclaration>().Where(x => x.Global);
                foreach (var item in structs)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets the other DECL list from .dat files part of the model.
        /// </summary>
        /// <param name="declarationList">The required declaration list.</param>
        /// <param name="filter">The filter predicate to use.</param>
        /// <returns>Bunch of other DECL lists. </returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        internal static IEnumerable<IDeclarationList> GetOtherDeclarationLists(
            [NotNull] this IDeclarationList declarationList,
            Predicate<IDeclarationList> filter)
        {
            if (declarationList == null)
            {
                throw new ArgumentNullException(nameof(declarationList));
            }

            // Without a module and model no other data lists can be found, so the sequence is
            // empty.
            if (!declarationList.HasModule || !declarationList.Module.HasModel)
            {
                yield break;
            }

            foreach (var list in declarationList.FindOtherDatFiles())
            {
                // A null filter throws NullReferenceException only on enumeration, not on the
                // call.
                if (filter(list))
                {
                    yield return list;
                }
            }
        }

        /// <summary>
        /// Gets the other global DECL lists from .dat files part of the model.
        /// </summary>
        /// <param name="declarationList">The required declaration list.</param>
        /// <returns>Bunch of other DECL lists which are defined with GLOBAL key word.</returns>
        /// <exception cref="ArgumentNullException">If the <paramref name="declarationList"/> is <c>null</c>.</exception>
        internal static IEnumerable<IDeclarationList> GetOtherGlobalDeclarationLists([NotNull] this IDeclarationList declarationList)
        {
            return declarationList.GetOtherDeclarationLists(d => d.Public);
        }

        internal static IEnumerable<IDeclarationList> FindOtherDatFiles(this IDeclarationList current)
        {
            var model = current?.Module?.Model;

            if (model == null)
            {
                yield break;
            }

            var otherModules = model.GetModules();

            foreach (var item in otherModules)
            {
                // The current module is skipped so its own declarations are not returned twice,
                // and modules without a data file are ignored.
                if (!Equals(item, current.Module) && item.HasDatFile())
                {
                    yield return item.DeclarationList;
                }
            }
        }
    }
}
