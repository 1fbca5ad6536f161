using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     The context for code generators.
    /// </summary>
    internal class CodeGenerationContext : CodeGenerationContextBase, ICodeGenerationContext
    {
        /// <summary>
        ///     The code generation scope.
        /// </summary>
        private readonly CodeGenerationScope scope;

        /// <summary>
        ///     Contains dynamically created scopes.
        /// </summary>
        private readonly List<CodeGenerationContext> dynamicScopes = new List<CodeGenerationContext>();

        /// <summary>
        ///     Value determining if the current object has been disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        ///     Value determining whether the current scope is a dynamically generated scope which needs to be disposed.
        /// </summary>
        private bool disposeScope;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerationContext" /> class.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <param name="scope">The scope.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="userData">The user data.</param>
        public CodeGenerationContext(
            [NotNull] ICodeGeneratorEnvironment environment,
            [NotNull] CodeGenerationScope scope,
            IDictionary<string, ICommandParameter> parameters,
            IDictionary<string, object> userData)
            : base(userData)
        {
            // The environment and scope are mandatory. userData is checked for null by the base
            // constructor.
            this.Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            this.scope = scope ?? throw new ArgumentNullException(nameof(scope));
            // A null parameter set becomes an empty dictionary, so handlers can always query
            // Parameters.
            this.Parameters = parameters ?? new Dictionary<string, ICommandParameter>();
        }

        /// <summary>
        ///     Gets the environment.
        /// </summary>
        /// <value>The environment.</value>
        public ICodeGeneratorEnvironment Environment { get; }

        /// <summary>
        ///     Gets the parameters passed to the <see cref="CodeGenerator" />.
        /// </summary>
        /// <value>The parameters.</value>
        public IDictionary<string, ICommandParameter> Parameters { get; }

        /// <summary>
        ///     Performs the object clean-up tasks.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Gets the scope maintained by the current context.
        /// </summary>
        public ICodeGenerationScope Scope
        {
            get { return this.scope; }
        }
        
        /// <summary>
        ///     Appends the specified <paramref name="code" /> to a child scope with the specified <paramref name="childScopeId" />.
        /// </summary>
        /// <param name="childScopeId">The child identifier.</param>
        /// <param name="code">The code.</param>
        public ICodeGenerationContext AppendInScope(string childScopeId, string code)
        {
            // Disposing the child at the end of the using block closes it, which writes its code
            // into this scope. The returned context is still this one, not the child.
            using (CodeGenerationScope childScope = this.scope.CreateScope(childScopeId))
            {
                childScope.Append(code);
            }

            return this;
        }

        /// <summary>
        ///     Appends a new line to the scope.
        /// </summary>
        public ICodeGenerationContext AppendLine()
        {
            this.scope.AppendLine();
            return this;
        }

        /// <summary>
        ///     Appends the code as a new line to the scope.
        /// </summary>
        /// <param name="code">The code.</param>
        public ICodeGenerationContext AppendLine(string code)
        {
            this.scope.AppendLine(code);
            return this;
        }

        /// <summary>
        ///     Closes the current scope.
        /// </summary>
        public string CloseScope()
        {
            // Closing again returns the same text without raising events a second time.
            return this.scope.Close();
        }

        /// <summary>
        ///     Creates a child scope with the specified <paramref name="scopeId" />.
        /// </summary>
        /// <param name="scopeId">The scope identifier.</param>
        /// <returns>The created child <see cref="ICodeGenerationContext" />.</returns>
        public ICodeGenerationContext CreateScope(string scopeId)
        {
            // The child shares Environment, Parameters and UserData, so a value set through
            // SetValue in the child is visible to the parent. disposeScope makes disposing the
            // child close its scope.
            CodeGenerationContext childContext = new CodeGenerationContext(
                this.Environment, 
                this.scope.CreateScope(scopeId), 
                this.Parameters, 
                this.UserData) { disposeScope = true };
            // The child is tracked so that disposing this context also closes children that are
            // still open.
            this.dynamicScopes.Add(childContext);
            return childContext;
        }

        /// <summary>
        ///     Deletes the current code generation scope.
        /// </summary>
        public ICodeGenerationContext Destroy()
        {
            this.scope.Destroy();
            return this;
        }

        /// <summary>
        ///     Replaces the specified code.
        /// </summary>
        /// <param name="code">The code that should replace anything in the scope.</param>
        public ICodeGenerationContext Replace(string code)
        {
            this.scope.Replace(code);
            return this;
        }

        /// <summary>
        /// Creates a copy of the root scope
        /// </summary>
        /// <returns>The code of the root scope.</returns>
        public string CreateSnapshot()
        {
            // The snapshot starts at the root, so it holds the whole program text so far, not just
            // this scope.
            return GetRootScope(this.Scope).CreateSnapshot();
        }

        /// <summary>
        /// This walks up through Parent until it reaches a scope without one.
        /// </summary>
        private static ICodeGenerationScope GetRootScope(ICodeGenerationScope scope)
        {
            if (scope.Parent != null)
            {
                return GetRootScope(scope.Parent);
            }
            return scope;
        }

        /// <summary>
        ///     Appends the specified <paramref name="code" />.
        /// </summary>
        /// <param name="code">The code.</param>
        public ICodeGenerationContext Append(string code)
        {
            this.scope.Append(code);
            return this;
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        ///     release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Children are disposed first so their code reaches this scope's buffer before
                    // this scope itself is closed.
                    this.dynamicScopes.ForEach(s => s.Dispose());

                    // Only contexts created by CreateScope own their scope. A context built
                    // directly over a scope leaves that scope open.
                    if (this.disposeScope)
                    {
                        this.scope.Dispose();
                    }
                }
            }

            this.disposed = true;
        }
    }
}
