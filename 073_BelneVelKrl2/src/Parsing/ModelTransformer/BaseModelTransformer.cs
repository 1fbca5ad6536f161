using System.Windows.Forms;
using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer {
    /// <summary>
    /// Provides basic infrastructure for all transformer classes, i.e. the visitor objects that translate ANTLR3 parse trees 
    /// to the KRL object model. 
    /// </summary>
    internal abstract class BaseModelTransformer {

        #region Properties
        /// <summary>
        /// Gets or sets the error strategy to be used when an exception occurs.
        /// </summary>
        /// <value>The error strategy to be used when an exception occurs.</value>
        public ErrorStrategy ErrorStrategy { get; set; }

        /// <summary>
        /// Gets or sets the source file to be transformed.
        /// </summary>
        /// <value>The source file to be transformed.</value>
        public string File { get; set; }

        /// <summary>
        /// Gets a value indicating whether the specified file is a data-file.
        /// </summary>
        /// <value><c>true</c> if the file is a data-file, otherwise <c>false</c>.</value>
        public bool? IsDatfile {get; internal set;}

        /// <summary>
        /// Gets or sets the module in progress.
        /// </summary>
        /// <value>The module in progress.</value>
        public Module Module { get; set; }

        /// <summary>
        /// Gets or sets the actually used scope.
        /// </summary>
        /// <value>The actually used scope.</value>
        public IScope Scope { get; set; }

        /// <summary>
        /// Gets or sets a callback to switch the scope.
        /// </summary>
        /// <value>Callback to switch the scope.</value>
        public Action<IScope> ScopeSwitch { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
          /// Transforms the specified parse tree node to the corresponding object in the KRL object model.
          /// </summary>
          /// <param name="tree">The node in the parse tree to be transformed.</param>
          /// <param name="parent">The parent node (micro optimized).</param>
          /// <returns>The resulting node in the KRL object model</returns>
        public virtual object Transform(CommonTree tree, object parent) {
            // Fallback for parents a transformer does not handle. It reports an error and returns
            // null, so callers must accept a null result.
            WriteMessageNotKnownParent(tree, parent);
            return null;
        }

        /// <summary>
        /// Normalizes the comment.
        /// </summary>
        /// <remarks>To save memory text is additionally interned.</remarks>
        /// <param name="text">The text.</param>
        protected static string NormalizeComment(string text) {
            // Only trailing CR and LF are removed; leading whitespace and inner line breaks stay.
            // Interning lets equal comments share one string instance.
            return System.String.Intern(text.TrimEnd('\r', '\n'));
        }

        /// <summary>
        /// Adds a declaration of the specified id to the symbol table in the actual scope. 
        /// </summary>
        /// <param name="id">The id to be stored.</param>
        protected void AddDeclarationToScope(Id id) {
            // With no scope set, the declaration is dropped without notice.
            Scope?.SymbolTable[id.Name].AddDeclaration(id);
        }

        /// <summary>
        /// Adds a reference of the specified id to the symbol table in the actual scope.
        /// </summary>
        /// <param name="id">The id.</param>
        protected void AddReferenceToScope(Id id) {
            Scope?.SymbolTable[id.Name].AddReference(id);
        }

        /// <summary>
        /// Switches the scope.
        /// </summary>
        /// <param name="scope">The scope.</param>
        protected void SwitchScope(IScope scope) {
            // ScopeSwitch must be assigned first, otherwise this throws a NullReferenceException.
            ScopeSwitch(scope);
        }

        string GetPositionString(CommonTree tree) {
            return System.String.Format(
                " at line {0},{1} of file {2}",
                tree.Line, tree.CharPositionInLine+1, File);
        }

        /// <summary>
        /// Writes the message that reports that the parent element of the actual AST node is unknown.
        /// </summary>
        /// <param name="tree">The parse tree.</param>
        /// <param name="parent">The parent node (micro optimized).</param>
        void WriteMessageNotKnownParent(CommonTree tree, object parent) {
            // A null parent is reported as "null" instead of failing on GetType.
            string parentType = parent == null ? "null" : parent.GetType().ToString();

            string message = string.Format(
                "Parent of {0} not known. Please check transformer '{1}', it has to provide logic for parent '{2}'. Position in source is {3}.",
                KrlParser.tokenNames[tree.Type],
                GetType(),
                parentType,
                GetPositionString(tree)
            );
            // ErrorStrategy must be set before any transform that can reach this path.
            ErrorStrategy.ReportError(
                ErrorSource.Transformer, 
                File, 
                new ModelTransformerException(this.File, message)
            );
        }

        /// <summary>
        /// Creates a node of type <typeparamref name="T"/> and assigns it as child of the specified generic parent.
        /// </summary>
        /// <typeparam name="T">The type of the node to be created.</typeparam>
        /// <param name="tree">The node in the parse tree.</param>
        /// <param name="parent">The parent node, expected to be a generic parent.</param>
        /// <param name="initializer">Optional callback to initialize the created object.</param>
        /// <returns>The created node or null if the parent or the created object has an unexpected type.</returns>
        protected object TransformerFallback<T>(CommonTree tree, object parent, Action<T> initializer = null)
            where T: new() {

            // Only a GenericParent can receive the child; for any other parent nothing is created.
            GenericParent p = parent as GenericParent;
            if(p == null) {
                WriteMessageNotKnownParent(tree, parent);
                return null;
            }

            T child = new T();
            // The initializer runs before the type check, so it also runs on an object that is
            // then discarded.
            initializer?.Invoke(child);

            // T is only constrained to new(), so the node check happens at run time.
            KrlNode instance = child as KrlNode;
            if(instance == null) {
                WriteMessageNotKnownParent(tree, parent);
                return null;
            }

            p.Child = instance;
            return instance;
        }

        /// <summary>
        /// Creates an element by means of the specified constructor and assigns it as child of the specified generic parent.
        /// </summary>
        /// <typeparam name="T">The type of the element to be created.</typeparam>
        /// <param name="tree">The node in the parse tree.</param>
        /// <param name="parent">The parent node, expected to be a generic parent.</param>
        /// <param name="constructor">The callback that creates the element.</param>
        /// <returns>The created element or null if the parent or the created object has an unexpected type.</returns>
        protected object TransformerFallback<T>(CommonTree tree, object parent, Func<T> constructor) {

            GenericParent p = parent as GenericParent;
            if(p == null) {
                WriteMessageNotKnownParent(tree, parent);
                return null;
            }

            // The constructor always runs. This overload accepts any KrlElement, whereas the other
            // one requires a KrlNode.
            T child = constructor.Invoke();
            KrlElement instance = child as KrlElement;
            if(instance == null) {
                WriteMessageNotKnownParent(tree, parent);
                return null;
            }

            p.Child = instance;
            
            return instance;
        }
        #endregion
    }
}
