namespace BelneVel.Krl2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Krl2.Annotations;
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Extensions for the <see cref="IKrlFunction"/>.
    /// </summary>
    public static class FunctionExtensions
    {
        /// <summary>
        /// Gets the declarations made inside the function, nested blocks included.
        /// </summary>
        public static IEnumerable<IKrlDeclaration> GetDeclarations([NotNull] this IKrlFunction function)
        {
            if (function == null)
                throw new ArgumentNullException(nameof(function));

            return function.Statements.GetDeclarations();
        }

        /// <summary>
        /// Gets the functions callable from <paramref name="function"/>: those of its own source file first, then
        /// (with <paramref name="includeOtherModules"/>) the main functions and GLOBAL functions of the other modules.
        /// </summary>
        public static IEnumerable<IKrlFunction> GetVisibleFunctions([NotNull] this IKrlFunction function, bool includeOtherModules)
        {
            if (function == null)
                throw new ArgumentNullException(nameof(function));

            var module = function.Module;
            if (module == null)
                return new[] { function };

            var own = module.HasSourceFile() ? module.SourceFile.GetFunctions() : new[] { function };
            if (!includeOtherModules || !module.HasModel)
                return own;

            var others = module.GetOtherModules()
                .Where(m => m.HasSourceFile())
                .SelectMany(m => m.SourceFile.GetFunctions())
                .Where(f => f.IsModuleFunction || f.Global);
            return own.Concat(others);
        }

        /// <summary>
        /// Gets the first visible function with the given name (case ignored), or <c>null</c>.
        /// </summary>
        public static IKrlFunction GetVisibleFunction([NotNull] this IKrlFunction function, string functionName, bool includeOtherModules)
        {
            return function.GetVisibleFunctions(includeOtherModules)
                .FirstOrDefault(f => string.Equals(f.Name, functionName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Gets the type declarations visible in the function: its own ones first, then those visible from the module's data list.
        /// </summary>
        public static IEnumerable<ITypeDeclaration> GetVisibleTypeDeclarations([NotNull] this IKrlFunction function)
        {
            if (function == null)
                throw new ArgumentNullException(nameof(function));

            var local = function.GetDeclarations().OfType<ITypeDeclaration>();
            var declarationList = function.Module != null && function.Module.HasDatFile() ? function.Module.DeclarationList : null;
            return declarationList == null ? local : local.Concat(declarationList.GetVisibleTypeDeclarations());
        }
    }
}
