/*
 * Extension methods that search a KRL model's modules for declarations. GetDeclarations and
 * GetTypes walk each module's DeclarationList, and GetGlobalTypes limits the type walk to modules
 * whose HasPublicDatFile returns true. GetGlobalVariableDeclaration runs GetVariableDeclaration
 * over every module in GetModules order and keeps the first hit that is visible globally. That
 * per-module lookup first asks the declaration list directly and only then falls back to a
 * case-insensitive scan that also covers function-level declarations.
 */
namespace BelneVel.Editors
{
    using Krl2.Contracts;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class CompatibilityExtensions
    {
        /// <summary>
        /// Lazily yields every module-level declaration of type T, module by module; declarations
        /// inside functions are not visited.
        /// </summary>
        public static IEnumerable<T> GetDeclarations<T>(this IKrlModel model) where T : IKrlDeclaration
        {
            foreach (var module in model.GetModules())
            {
                foreach (var declaration in module.DeclarationList.OfType<T>())
                {
                    yield return declaration;
                }
            }
        }

        internal static IEnumerable<CustomDataType> GetGlobalTypes(this IKrlModel model)
        {
            return model.GetModules().Where(module => module.HasPublicDatFile()).SelectMany(module => module.GetTypes());
        }

        /// <summary>
        /// Yields one entry per struct or enum declaration, in declaration order; an entry is null
        /// when the declaration's Type is not a CustomDataType, because of the as cast.
        /// </summary>
        public static IEnumerable<CustomDataType> GetTypes(this IKrlModule module)
        {
            foreach (var declaration in module.DeclarationList)
            {
                var structDeclaration = declaration as IKrlStrucDeclaration;
                if (structDeclaration != null)
                {
                    yield return structDeclaration.Type as CustomDataType;
                }

                var enumDeclaration = declaration as IKrlEnumDeclaration;
                if (enumDeclaration != null)
                {
                    yield return enumDeclaration.Type as CustomDataType;
                }
            }
        }

        /// <summary>
        /// Gets the module variable declaration.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal static IKrlDeclaration GetVariableDeclaration(this IKrlModule module, string name)
        {
            // Local iterator over the module-level declarations followed by those of each function
            // in the source file; it only runs when the direct lookup below finds nothing.
            IEnumerable<IKrlDeclaration> YieldDeclared()
            {
                foreach (var moduleDeclaration in module.DeclarationList)
                {
                    yield return moduleDeclaration;
                }

                foreach (var function in module.SourceFile.GetFunctions())
                {
                    foreach (var functionDeclaration in FunctionExtensions.GetDeclarations(function))
                    {
                        yield return functionDeclaration;
                    }
                }
            }

            // A null DeclarationList gives null here, which sends the search on to the fallback
            // loop.
            var declaration = module.DeclarationList?.GetDeclaration<IIdentifierDeclaration>(name);
            // DeclarationList or direct declarations
            if (declaration != null)
            {
                return declaration;
            }

            // Functions
            foreach (var namedDeclaration in YieldDeclared().OfType<IIdentifiable>())
            {
                // Check name
                foreach (var declaredItem in namedDeclaration.GetIds())
                {
                    // Invariant-culture case-insensitive match, so "Counter" and "COUNTER" are
                    // equal; the first declaration with any matching id is returned.
                    if (string.Equals(declaredItem.Name, name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return namedDeclaration as IKrlDeclaration;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the global variable declaration.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static IIdentifierDeclaration GetGlobalVariableDeclaration(this IKrlModel model, string name)
        {
            foreach (var module in model.GetModules())
            {
                var isSystemModule = module.IsSystemModule();
                // When the module does not declare the name, the search moves on to the next
                // module.
                var declaration = GetVariableDeclaration(module, name);
                if (declaration == null)
                {
                    continue;
                }

                // A declaration from a system module is returned as found; one from any other
                // module must carry modifiers with Global set, otherwise the search moves on to
                // the next module.
                if (!isSystemModule)
                {
                    var modifiers = declaration as IKrlDeclarationWithModifiers;
                    if (modifiers == null || !modifiers.Global)
                    {
                        continue;
                    }
                }

                // The first qualifying module wins, so if two modules declare the same global
                // name, the one earlier in GetModules order is returned.
                return declaration as IIdentifierDeclaration;
            }

            return null;
        }
    }
}
