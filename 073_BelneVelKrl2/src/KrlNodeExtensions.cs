using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl2
{
    public static class KrlNodeExtensions
    {
        /// <summary>
        ///     Parses the given expression into an <see cref="IKrlNode"/> of type <typeparamref name="T"/> and returns it
        ///     with the given context (node). If you parse a statement like "WHILE ...", <paramref name="node"/> should be a
        ///     <see cref="IBlock"/>. If you parse pure expressions or if you are in the global declaration list you can use any
        ///     <see cref="IKrlNode"/> you want.
        /// </summary>
        /// <typeparam name="T">The type to parse.</typeparam>
        /// <param name="node">The context of the parsing.</param>
        /// <param name="expression">The expression as string.</param>
        /// <returns>
        ///     The parsed <see cref="IKrlNode"/> of type <typeparamref name="T"/> with parent <paramref name="node"/> if
        ///     successful (no parse errors), otherwise <c>null</c>.
        /// </returns>
        public static T Parse<T>([NotNull] this IKrlNode node, string expression) where T : class, IKrlNode
        {
            // With ThrowOnErrorStrategy, parse errors throw instead of yielding null.
            return Parse<T>(node, expression, new ThrowOnErrorStrategy());
        }

        /// <summary>
        ///     Parses the given expression into an <see cref="IKrlNode"/> of type <typeparamref name="T"/> and returns it
        ///     with the given context (node). If you parse a statement like "WHILE ...", <paramref name="node"/> should be a
        ///     <see cref="IBlock"/>. If you parse pure expressions or if you are in the global declaration list you can use any
        ///     <see cref="IKrlNode"/> you want.
        /// </summary>
        /// <typeparam name="T">The type to parse.</typeparam>
        /// <param name="node">The context of the parsing.</param>
        /// <param name="expression">The expression as string.</param>
        /// <param name="errorStrategy">
        ///     The strategy what should be done with parser errors (e.g. throw or continue with a default
        ///     value).
        /// </param>
        /// <returns>
        ///     The parsed <see cref="IKrlNode"/> of type <typeparamref name="T"/> with parent <paramref name="node"/> if
        ///     successful (no parse errors), otherwise <c>null</c>.
        /// </returns>
        public static T Parse<T>([NotNull] this IKrlNode node, string expression, ErrorStrategy errorStrategy)
            where T : class, IKrlNode
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            if (expression == null)
                throw new ArgumentNullException(nameof(expression));
            if (errorStrategy == null)
                throw new ArgumentNullException(nameof(errorStrategy));

            return Statements.FromString<T>(expression, errorStrategy, node);
        }

        /// <summary>
        /// Finds a <see cref="IVariableDeclaration"/> by name that is visible from the node.
        /// If an <see cref="IKrlFunction"/> is found (self or parent), all variables in
        /// its block and its local, regular and public <see cref="IDeclarationList"/> are
        /// searched. If only an <see cref="IDeclarationList"/> is found (self or parent), only
        /// this is searched. If nothing from these exists, the declaration list of the
        /// node's module is searched.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="name">The name of the declaration.</param>
        /// <returns>The found declaration.</returns>
        public static IVariableDeclaration FindVariableDeclaration([NotNull] this IKrlNode node, string name)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            // A function scope takes precedence: inside one, any enclosing declaration list is not
            // consulted, because the function search covers the module list itself.
            if (node is IKrlFunction function || (function = node.GetContainingFunction()) != null)
                return FindVariableDeclaration(function, name);
            IDeclarationList list;
            // The module's declaration list is the last fallback, for nodes outside both a
            // function and a declaration list; with no module either, the result is null.
            if ((list = node as IDeclarationList ?? node.GetContainingDeclarationList() ?? node.Module?.DeclarationList) == null)
                return null;
            return FindVariableDeclaration(list, name);
        }

        /// <summary>
        /// Finds the parent <see cref="IDeclarationList"/> of the given node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The parent <see cref="IDeclarationList"/></returns>
        public static IDeclarationList GetContainingDeclarationList([NotNull] this IKrlNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            return node.GetParentNode<IDeclarationList>();
        }

        /// <summary>
        /// Finds the parent <see cref="IKrlFunction"/> of the given node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The parent <see cref="IKrlFunction"/></returns>
        public static IKrlFunction GetContainingFunction([NotNull] this IKrlNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            return node.GetParentNode<IKrlFunction>();
        }

        /// <summary>
        /// Finds the corresponding enum declaration for the given enum constant
        /// among the enum declarations visible from it.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        /// <returns>The enum declaration with the name.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="enumValue"/> is <c>null</c>.</exception>
        public static IKrlEnumDeclaration GetEnumDeclaration([NotNull] this IKrlConstantEnum enumValue)
        {
            if (enumValue == null)
                throw new ArgumentNullException(nameof(enumValue));
            // Constants may be written with a leading '#'; it is removed before matching, and item
            // names are compared ignoring case.
            var valueName = enumValue.Value.TrimStart('#');
            // When several visible enums contain the same item name, the first one in visibility
            // order wins.
            return enumValue.GetVisibleEnumDeclarations().FirstOrDefault(candidate => candidate.Items.Any(x => x.Name.Equals(valueName, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Finds a <see cref="IKrlFunction"/> by the given name from the scope of the node.
        /// The search starts at the function containing the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="functionName">The name of the function.</param>
        /// <returns>The found function or <c>null</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="node"/> is <c>null</c>.</exception>
        public static IKrlFunction GetVisibleFunction([NotNull] this IKrlNode node, string functionName)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            // Nodes outside any function get null, even when a function with that name exists in
            // the module.
            return node.GetContainingFunction()?.GetVisibleFunction(functionName, true);
        }

        /// <summary>
        /// Gets the visible functions from the scope of the function containing the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>All visible functions.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="node"/> is <c>null</c>.</exception>
        public static IEnumerable<IKrlFunction> GetVisibleFunctions([NotNull] this IKrlNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            // An empty sequence rather than null when no function contains the node.
            return node.GetContainingFunction()?.GetVisibleFunctions(true) ?? Enumerable.Empty<IKrlFunction>();
        }

        /// <summary>
        ///     Gets the visible enum declaration with the given name.
        ///     Searches from the containing function first, then from the containing declaration list.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="enumName">The name of the enum declaration.</param>
        /// <returns>The found enum declaration or <c>null</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="node"/> is <c>null</c>.</exception>
        public static IKrlEnumDeclaration GetVisibleEnumDeclaration([NotNull] this IKrlNode node, string enumName)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            // The declaration list is only searched when the function search returns null, either
            // because there is no containing function or because it found nothing.
            return node.GetContainingFunction()?.GetVisibleEnumDeclaration(enumName) ??
                   node.GetContainingDeclarationList()?.GetVisibleEnumDeclaration(enumName);
        }

        /// <summary>
        ///     Gets the visible enum declarations.
        ///     Searches from the containing function first, then from the containing declaration list.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>All visible enum declarations</returns>
        /// <exception cref="ArgumentNullException"><paramref name="node"/> is <c>null</c>.</exception>
        public static IEnumerable<IKrlEnumDeclaration> GetVisibleEnumDeclarations([NotNull] this IKrlNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            // Unlike the single-item lookup, a containing function's result is used even if it is
            // empty; null is returned when the node has neither a function nor a declaration list.
            return node.GetContainingFunction()?.GetVisibleEnumDeclarations() ??
                   node.GetContainingDeclarationList()?.GetVisibleEnumDeclarations();
        }

        /// <summary>
        ///     Gets the visible structure definition with the given name from the scope of the node.
        ///     First, the function that might be ancestor of this node is searched, if any. If nothing is found there,
        ///     the search continues from the containing <see cref="IDeclarationList" />.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="name">The name of the structure definition.</param>
        /// <returns>The found structure definition or <c>null</c>.</returns>
        public static IKrlStrucDeclaration GetVisibleStrucDeclaration([NotNull] this IKrlNode node, string name)
        {
            // No null check here, unlike the sibling methods: a null node fails inside
            // GetContainingFunction with an ArgumentNullException for its own parameter.
            return node.GetContainingFunction()?.GetVisibleStrucDeclaration(name) ??
                   node.GetContainingDeclarationList()?.GetVisibleStrucDeclaration(name);
        }

        /// <summary>
        ///     Returns all visible structure definitions.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>All <see cref="IKrlStrucDeclaration" />.</returns>
        public static IEnumerable<IKrlStrucDeclaration> GetVisibleStrucDeclarations([NotNull] this IKrlNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            // Null, not an empty sequence, when the node has neither a containing function nor a
            // declaration list.
            return node.GetContainingFunction()?.GetVisibleStrucDeclarations() ??
                   node.GetContainingDeclarationList()?.GetVisibleStrucDeclarations();
        }

        /// <summary>
        /// Gets the visible type declarations.
        /// Searches from the containing function first, then from the containing declaration list.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>All visible type declarations.</returns>
        public static IEnumerable<ITypeDeclaration> GetVisibleTypeDeclaration([NotNull] this IKrlNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            // Null, not an empty sequence, when the node has neither a containing function nor a
            // declaration list.
            return node.GetContainingFunction()?.GetVisibleTypeDeclarations() ??
                   node.GetContainingDeclarationList()?.GetVisibleTypeDeclarations();
        }

        /// <summary>
        /// Searches the <see cref="IDeclarationList"/> for the given variable (by name) that is visible from it.
        /// Searches the declaration list itself and all global other declaration list for the declaration.
        /// The first found is returned or <c>null</c>.
        /// </summary>
        /// <param name="declarationList">The declaration list to search.</param>
        /// <param name="name">The name of the variable declaration.</param>
        /// <returns>The found variable declaration or <c>null</c>.</returns>
        private static IVariableDeclaration FindVariableDeclaration(this IDeclarationList declarationList, string name)
        {
            // A local hit is returned whether or not it is marked global; declarations from other
            // lists count only when they are global.
            if (declarationList.SymbolTable.TryGetDeclaration(name, out IVariableDeclaration variableDeclaration))
                return variableDeclaration;
            foreach (var globalDeclarationList in declarationList.GetOtherGlobalDeclarationLists())
                if (globalDeclarationList.SymbolTable.TryGetDeclaration(name, out variableDeclaration) && variableDeclaration.Global)
                    return variableDeclaration;
            return null;
        }

        /// <summary>
        /// Searches the <see cref="IKrlFunction"/> for the given variable (by name) that is visible from it.
        /// Searches the function block and its module declaration list for the declaration.
        /// Second it searches all other modules in the same model with global, public <see cref="IDeclarationList"/>.
        /// The first found is returned or <c>null</c>.
        /// </summary>
        /// <param name="function">The function to search.</param>
        /// <param name="name">The name of the variable declaration.</param>
        /// <returns>The found variable declaration or <c>null</c>.</returns>
        private static IVariableDeclaration FindVariableDeclaration(this IKrlFunction function, string name)
        {
            // Search order is function symbols, then the own module's declaration list, then
            // global declarations in public dat files of other modules; the first hit stops the
            // search, so local names shadow global ones.
            if (function.SymbolTable.TryGetDeclaration(name, out IVariableDeclaration variableDeclaration))
                return variableDeclaration;
            var declarationList = function.Module?.DeclarationList;
            if (declarationList != null && declarationList.SymbolTable.TryGetDeclaration(name, out variableDeclaration))
                return variableDeclaration;
            if (function.Module == null)
                return null;
            // Other modules are included only when they have a dat file and a public declaration
            // list; the Global flag is still checked on each hit.
            foreach (var globalDeclarationList in function.Module.GetOtherModules(x => x.HasDatFile() && x.DeclarationList.Public).Select(x => x.DeclarationList))
                if (globalDeclarationList.SymbolTable.TryGetDeclaration(name, out variableDeclaration) && variableDeclaration.Global)
                    return variableDeclaration;
            return null;
        }
    }
}
