using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     A code generation scope keeps track of code generated in a block and manages scope for child scopes.
    /// </summary>
    [DebuggerDisplay("{Id} : {Code}")]
    public class CodeGenerationScope : ICodeGenerationScope, IDisposable
    {
        /// <summary>
        ///     Represents the id for this scope.
        /// </summary>
        private readonly string id;

        /// <summary>
        ///     Value determining whether the scope is the root scope.
        /// </summary>
        private readonly bool isRoot;

        /// <summary>
        ///     Buffer where the code is stored in.
        /// </summary>
        private StringBuilder builder;

        /// <summary>
        ///     Value determining if the current instance was already disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        ///     When closed the code is stored in this field.
        /// </summary>
        private string finalCode;

        /// <summary>
        ///     Parent scope if the current scope is a child scope.
        /// </summary>
        private CodeGenerationScope parent;

        /// <summary>
        ///     Sub scopes which were created through this scope.
        /// </summary>
        private List<CodeGenerationScope> children;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerationScope" /> class.
        /// </summary>
        public CodeGenerationScope()
            : this("Root", null)
        {
            // isRoot is set after the chained constructor has run. Its effect is that the root's
            // "Root" id is left out of the Id of its descendants.
            this.isRoot = true;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerationScope" /> class.
        /// </summary>
        /// <param name="id">The identifier for this scope.</param>
        /// <param name="parent">The parent scope.</param>
        private CodeGenerationScope([NotNull] string id, CodeGenerationScope parent)
        {
            // Scope ids must not be null because they form the Id path that callbacks are keyed
            // by.
            this.id = id ?? throw new ArgumentNullException(nameof(id));
            this.parent = parent;
            this.builder = new StringBuilder();
        }

        /// <summary>
        ///     Occurs when the current scope will be closed.
        /// </summary>
        public event EventHandler<ScopeEventArgs> Closing;

        /// <summary>
        ///     Occurs when a child scope of the current scope has been closed.
        /// </summary>
        public event EventHandler<ScopeEventArgs> ScopeClosed;

        /// <summary>
        ///     Occurs when a child scope of the current scope is closing.
        /// </summary>
        public event EventHandler<ScopeEventArgs> ScopeClosing;

        /// <summary>
        ///     Occurs when a new child scope has been created.
        /// </summary>
        public event EventHandler<ScopeEventArgs> ScopeOpened;

        /// <summary>
        ///     Gets the full id of the current scope. This includes ids of parent scopes separated with '|'.
        /// </summary>
        public string Id
        {
            get
            {
                // Example: for a child "comment" of a child "content" of the root, this yields
                // "content|comment", while the root itself reports "Root".
                return this.parent != null && !this.parent.isRoot ? this.parent.Id + "|" + this.id : this.id;
            }
        }

        /// <summary>
        /// Gets the code of the current scope. Can not contain child scopes.
        /// </summary>
        /// <value>The finished code or the code generated so far if not yet closed.</value>
        public string Code => this.finalCode ?? this.builder.ToString();

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public ICodeGenerationScope Parent => this.parent;

        /// <summary>
        /// Creates the copy of the root scope
        /// </summary>
        /// <returns>The code of this scope and its children.</returns>
        public string CreateSnapshot()
        {
            // A closed scope returns its frozen text. An open scope also includes the text of its
            // still-open children, in the order they were created.
            return this.finalCode != null
                ? this.finalCode
                : this.AppendSnapshot(new StringBuilder()).ToString();
        }

        /// <summary>
        /// Appends itself and then its children
        /// </summary>
        /// <param name="snapShotbuilder">The builder the snapshot is written to.</param>
        /// <returns>The specified builder.</returns>
        private StringBuilder AppendSnapshot(StringBuilder snapShotbuilder)
        {
            // Closed children are not visited here because they have already appended their text
            // to this builder and been removed from Children.
            if (this.finalCode != null)
            {
                snapShotbuilder.Append(this.finalCode);
            }
            else
            {
                // Code is only this scope's own buffer; the text of open children is added by the
                // loop below.
                snapShotbuilder.Append(this.Code);

                foreach (CodeGenerationScope child in this.Children)
                {
                    child.AppendSnapshot(snapShotbuilder);
                }
            }

            return snapShotbuilder;
        }

        /// <summary>
        ///     Performs the object clean-up tasks.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Gets a value determining whether the scope was already closed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is closed; otherwise, <c>false</c>.
        /// </value>
        public bool IsClosed
        {
            get { return this.finalCode != null; }
        }

        /// <summary>
        ///     Gets the name of the current scope.
        /// </summary>
        internal string Name
        {
            get { return this.id; }
        }


        /// <summary>
        ///     Appends the specified <paramref name="code" /> to the current code generation scope. The build buffer must not be closed at this point. Otherwise an <see cref="InvalidOperationException" /> will be thrown.
        /// </summary>
        /// <param name="code">The code to append.</param>
        public void Append(string code)
        {
            this.EnsureNotClosed();
            this.builder.Append(code);
        }

        /// <summary>
        ///     Creates a new child scope with the specified <paramref name="scopeId" /> and append the specified code.
        /// </summary>
        /// <param name="scopeId">The identifier of the new scope.</param>
        /// <param name="code">The code to append.</param>
        public void Append(string scopeId, string code)
        {
            this.EnsureNotClosed();
            // The using block closes the child right away, so its code lands in this buffer at the
            // current position.
            using (CodeGenerationScope childScope = this.CreateScope(scopeId))
            {
                childScope.Append(code);
            }
        }

        /// <summary>
        ///     Adds a new line to the current code after appending the code.
        /// </summary>
        /// <param name="code">The code to append.</param>
        public void AppendLine(string code)
        {
            this.EnsureNotClosed();
            this.builder.AppendLine(code);
        }

        /// <summary>
        ///     Adds a new line to the current code.
        /// </summary>
        public void AppendLine()
        {
            this.EnsureNotClosed();
            this.builder.AppendLine();
        }

        /// <summary>
        ///     Closes the current scope and builds the code generated so far.
        /// </summary>
        /// <returns>The generated code.</returns>
        public string Close()
        {
            // Close is idempotent; a second call raises no events and does not append to the
            // parent again.
            if (this.finalCode != null)
            {
                return this.finalCode;
            }

            // Event order is Closing on this scope, then ScopeClosing bubbling to the root, then
            // the text is frozen. Closing handlers can still append, because the scope is not
            // closed yet.
            this.RaiseClosing();
            this.RaiseScopeClosing(this);
            // Once finalCode is set, IsClosed is true and further Append calls throw.
            this.finalCode = this.builder.ToString();
            // Children still open at this point are dropped from the list without being closed,
            // and their text is not part of finalCode.
            this.Children.Clear();
            // This scope is removed from its parent's Children and its text is appended to the
            // parent, so the parent must still be open. After that ScopeClosed bubbles up.
            this.parent?.Children.Remove(this);

            // The child has been closed, write its code to the parent buffer.
            this.parent?.Append(this.finalCode);
            this.RaiseScopeClosed(this);

            return this.finalCode;
        }

        /// <summary>
        ///     Creates a new scope that has the current scope set as its parent.
        /// </summary>
        /// <param name="childId">The identifier of the new scope.</param>
        /// <returns>An instance of <see cref="CodeGenerationScope" />.</returns>
        public CodeGenerationScope CreateScope(string childId)
        {
            // No children can be created under a closed scope.
            this.EnsureNotClosed();
            var childScope = new CodeGenerationScope(childId, this);
            // These handlers make the child's events bubble up through every ancestor to the root.
            childScope.Closing += this.OnChildClosing;
            childScope.ScopeOpened += this.OnChildScopeOpened;
            childScope.ScopeClosing += this.OnChildScopeClosing;
            childScope.ScopeClosed += this.OnChildScopeClosed;
            this.Children.Add(childScope);
            // The child is listed in Children before ScopeOpened is raised, so snapshots taken by
            // opening handlers already include it.
            this.RaiseScopeCreated(childScope);

            return childScope;
        }

        /// <summary>
        ///     Gets the children of the current scope.
        /// </summary>
        private List<CodeGenerationScope> Children
        {
            // The list is created lazily with a capacity of 5.
            get { return this.children ?? (this.children = new List<CodeGenerationScope>(5)); }
        }

        /// <summary>
        ///     Detaches the current code generation scope from its parent.
        /// </summary>
        public void Destroy()
        {
            // The parent performs the detach. The root has no parent, so this needs a child scope.
            this.parent.Destroy(this);
        }

        /// <summary>
        ///     Replaces the specified code in the scope.
        /// </summary>
        /// <param name="code">The code that should replace anything in the scope.</param>
        public void Replace(string code)
        {
            this.EnsureNotClosed();
            // Only this scope's own text is replaced, including text already appended by closed
            // children. Open children are not affected.
            this.builder = new StringBuilder(code);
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
                    // Disposing closes the scope, which is what lets using blocks emit a child's
                    // code into its parent.
                    this.Close();
                }
            }

            this.disposed = true;
        }
        
        /// <summary>
        ///     Raises the scope closed.
        /// </summary>
        /// <param name="scope">The scope.</param>
        protected virtual void RaiseScopeClosed(CodeGenerationScope scope)
        {
            ScopeEventArgs eventArgs = new ScopeEventArgs(scope);
            this.ScopeClosed?.Invoke(this, eventArgs);
        }

        /// <summary>
        ///     Raises the scope closing.
        /// </summary>
        /// <param name="scope">The scope.</param>
        protected virtual void RaiseScopeClosing(CodeGenerationScope scope)
        {
            ScopeEventArgs eventArgs = new ScopeEventArgs(scope);
            this.ScopeClosing?.Invoke(this, eventArgs);
        }

        /// <summary>
        ///     Raises the scope created.
        /// </summary>
        /// <param name="scope">The scope.</param>
        protected virtual void RaiseScopeCreated(CodeGenerationScope scope)
        {
            ScopeEventArgs eventArgs = new ScopeEventArgs(scope);
            this.ScopeOpened?.Invoke(this, eventArgs);
        }

        /// <summary>
        ///     Detaches the specified child scope from a parent scope.
        /// </summary>
        /// <param name="childScope">The child scope.</param>
        /// <exception cref="System.ArgumentNullException">childScope is <see langword="null" /></exception>
        /// <exception cref="InvalidOperationException">The child scope was already closed before calling this method.</exception>
        private void Destroy([NotNull] CodeGenerationScope childScope)
        {
            if (childScope == null)
            {
                throw new ArgumentNullException(nameof(childScope));
            }

            // A closed child has already appended its code to this scope, so detaching it could no
            // longer undo that.
            if (childScope.IsClosed)
            {
                throw new InvalidOperationException("The child " + childScope.Id +
                                                    " was already closed, and can not longer be destroyed.");
            }

            childScope.ScopeOpened -= this.OnChildScopeOpened;
            childScope.ScopeClosing -= this.OnChildScopeClosing;
            childScope.ScopeClosed -= this.OnChildScopeClosed;
            this.Children.Remove(childScope);

            // With parent cleared, a later Close of the child appends nothing to this scope.
            childScope.parent = null;
        }

        /// <summary>
        ///     Throws an exception if the scope was already closed.
        /// </summary>
        private void EnsureNotClosed()
        {
            if (this.IsClosed)
            {
                throw new InvalidOperationException("Scope " + this.Id +
                                                    " was already closed, and can not longer be modified.");
            }
        }

        /// <summary>
        ///     Ensures that the scope is equal to the specified <paramref name="sender" /> object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="scope">The scope.</param>
        [Conditional("DEBUG")]
        private void EnsureSenderEqualsScope(object sender, CodeGenerationScope scope)
        {
            // The Conditional attribute removes calls to this method from non-DEBUG builds.
            if (!Equals(scope, sender))
            {
                throw new InvalidOperationException(string.Format("The event source {0} is not the same as the specified scope {1}.",
                    sender, scope.Id));
            }
        }

        /// <summary>
        ///     Releases resources of a child scope.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///     The instance containing the event data from the <see cref="Closing" /> event.
        /// </param>
        private void OnChildClosing(object sender, ScopeEventArgs e)
        {
            // The Closing handler is one-shot; it detaches itself on the child's first close.
            e.Scope.Closing -= this.OnChildClosing;
        }

        /// <summary>
        ///     Releases resources of a child scope.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///     The instance containing the event data from the <see cref="ScopeClosed" /> event.
        /// </param>
        private void OnChildScopeClosed(object sender, ScopeEventArgs e)
        {
            e.Scope.ScopeClosed -= this.OnChildScopeClosed;
            e.Scope.ScopeOpened -= this.OnChildScopeOpened;
            e.Scope.ScopeClosing -= this.OnChildScopeClosing;
            // The closed child is dropped from Children so snapshots do not emit its text twice,
            // since it is now in this buffer.
            this.Children.Remove(e.Scope);
            this.RaiseScopeClosed(e.Scope);
        }

        /// <summary>
        ///     Raises the child events to the parent scope.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///     The instance containing the event data from the <see cref="ScopeClosing" /> event.
        /// </param>
        private void OnChildScopeClosing(object sender, ScopeEventArgs e)
        {
            this.RaiseScopeClosing(e.Scope);
        }

        /// <summary>
        ///     Raises the child events to the parent scope.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///     The instance containing the event data from the <see cref="ScopeOpened" /> event.
        /// </param>
        private void OnChildScopeOpened(object sender, ScopeEventArgs e)
        {
            this.RaiseScopeCreated(e.Scope);
        }

        /// <summary>
        ///     Raises the closing.
        /// </summary>
        private void RaiseClosing()
        {
            // A closed scope raises no further Closing events.
            if (this.IsClosed)
            {
                return;
            }

            ScopeEventArgs eventArgs = new ScopeEventArgs(this);
            this.Closing?.Invoke(this, eventArgs);
        }
    }
}
