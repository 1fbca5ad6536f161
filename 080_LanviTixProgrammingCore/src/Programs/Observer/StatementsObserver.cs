/*
 * Watches one statement scope and, recursively, every nested scope, building a tree of observers
 * that mirrors the statement tree. Each nested scope gets its own StatementsObserver, and its
 * parent re-raises that observer's events with itself as sender. Subscribers on the top observer
 * therefore hear about changes anywhere below it. Plain statements get a StatementObserver. The
 * scope's own properties are watched through a PropertyMonitor when the scope is an
 * IPropertyContainer. Registrations track additions, removals and moves, and Dispose tears down
 * the whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
    public class StatementsObserver : IDisposable
    {
        private readonly PropertyMonitor propertiesObserver;
        /// <summary>
        /// Observers of non-scope statements that sit directly in this scope, keyed by statement.
        /// </summary>
        private readonly Dictionary<IStatement,StatementObserver> observedStatements;
        /// <summary>
        /// Observers of nested scopes that sit directly in this scope. Each one owns its own
        /// subtree.
        /// </summary>
        private readonly Dictionary<IStatement, StatementsObserver> childScopeStatements;
        private bool disposed;

        public StatementsObserver(ProgramObserver programObserver, IStatementScope scopeStatement)
        {
            ProgramObserver = programObserver;
            Scope = scopeStatement;
            scopeStatement.StatementAdded += OnStatementAdded;
            scopeStatement.StatementMoved += OnStatementMoved;
            scopeStatement.StatementRemoving += OnStatementRemoving;
            scopeStatement.StatementRemoved += OnStatementRemoved;

            if (scopeStatement is IPropertyContainer propertiesContainer)
            {
                propertiesObserver = new PropertyMonitor(propertiesContainer);
                propertiesObserver.PropertyChanged += OnPropertyChanged;
            }
            else
            {
                propertiesObserver = null;
            }

            observedStatements = new Dictionary<IStatement, StatementObserver>();
            childScopeStatements = new Dictionary<IStatement, StatementsObserver>();
            // Existing statements are registered only after both dictionaries exist. A nested
            // scope found here builds its whole subtree at once.
            foreach (IStatement statement in scopeStatement.Statements)
            {
                RegisterStatement(statement);
            }
        }

        public event EventHandler<StatementAddedEventArgs> StatementAdded;

        public event EventHandler<StatementRemovingEventArgs> StatementRemoving;

        public event EventHandler<StatementRemovedEventArgs> StatementRemoved;

        public event EventHandler<StatementMovedEventArgs> StatementMoved;

        public event EventHandler<StatementScopePropertyChangedEventArgs> StatementScopePropertyChanged;

        public event EventHandler<StatementPropertyChangedEventArgs> StatementPropertyChanged;

        public event EventHandler<StatementPositionChangedEventArgs> StatementPositionChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public ProgramObserver ProgramObserver { get; }

        public IStatementScope Scope { get; }

        /// <summary>
        /// Lists only the direct nested scopes. Deeper levels are reached through each child's
        /// ChildScopes.
        /// </summary>
        public IEnumerable<StatementsObserver> ChildScopes => childScopeStatements.Values;

        public override string ToString() => $@"StatementsObserver, Scope: {Scope}, ScopeType: {Scope.GetType().Name}";

        protected virtual void Dispose(bool disposing)
        {
            // Teardown runs once. A call with disposing false only marks the object as disposed.
            if (!disposed && disposing)
            {
                Scope.StatementAdded -= OnStatementAdded;
                Scope.StatementMoved -= OnStatementMoved;
                Scope.StatementRemoving -= OnStatementRemoving;
                Scope.StatementRemoved -= OnStatementRemoved;
                if (propertiesObserver != null)
                {
                    propertiesObserver.PropertyChanged -= OnPropertyChanged;
                    propertiesObserver.Dispose();
                }

                // Keys are copied because UnregisterStatement removes entries while the loop runs.
                // Nested scopes are released first, and each disposes its own subtree.
                foreach (IStatement childStatement in childScopeStatements.Keys.ToArray())
                {
                    UnregisterStatement(childStatement);
                }

                foreach (IStatement childStatement in observedStatements.Keys.ToArray())
                {
                    UnregisterStatement(childStatement);
                }
            }

            disposed = true;
        }

        private void RegisterStatement(IStatement statement)
        {
            // Scopes and plain statements go to different dictionaries. Dictionary.Add throws
            // ArgumentException if the statement is already registered here.
            if (statement is IStatementScope childScope)
            {
                var childObserver = new StatementsObserver(ProgramObserver, childScope);
                // The child's StatementRemoved goes to OnStatementRemoved, not to a plain
                // forwarder. UnregisterStatement finds nothing here and returns, and the event is
                // then re-raised, so a removal in a deeper scope still bubbles up.
                childObserver.StatementRemoved += OnStatementRemoved;
                childObserver.StatementRemoving += OnChildStatementRemoving;
                childObserver.StatementAdded += OnChildStatementAdded;
                childObserver.StatementMoved += OnChildStatementMoved;
                childObserver.StatementPropertyChanged += OnChildStatementPropertyChanged;
                childObserver.StatementScopePropertyChanged += OnChildStatementScopePropertyChanged;
                childObserver.StatementPositionChanged += OnStatementPositionChanged;
                childScopeStatements.Add(statement, childObserver);
            }
            else
            {
                var childObserver = new StatementObserver(statement);
                childObserver.PropertyChanged += OnStatementPropertyChanged;
                childObserver.PositionChanged += OnStatementPositionChanged;
                observedStatements.Add(statement, childObserver);
            }
        }

        private void OnChildStatementScopePropertyChanged(object sender, StatementScopePropertyChangedEventArgs e)
        {
            StatementScopePropertyChanged?.Invoke(this, e);
        }

        private void OnChildStatementPropertyChanged(object sender, StatementPropertyChangedEventArgs e)
        {
            StatementPropertyChanged?.Invoke(this, e);
        }

        private void OnChildStatementMoved(object sender, StatementMovedEventArgs e)
        {
            StatementMoved?.Invoke(this, e);
        }

        private void OnChildStatementAdded(object sender, StatementAddedEventArgs e)
        {
            StatementAdded?.Invoke(this, e);
        }

        private void OnChildStatementRemoving(object sender, StatementRemovingEventArgs e)
        {
            StatementRemoving?.Invoke(this, e);
        }

        /// <summary>
        /// Looks the statement up in the dictionary that matches its kind. A statement not
        /// registered here is ignored, which lets removals reported from deeper scopes pass
        /// through. Handlers are detached and the entry removed before the child observer is
        /// disposed.
        /// </summary>
        private void UnregisterStatement(IStatement statement)
        {
            if (statement is IStatementScope)
            {
                if (!childScopeStatements.TryGetValue(statement, out StatementsObserver childObserver))
                {
                    return;
                }

                childObserver.StatementRemoved -= OnStatementRemoved;
                childObserver.StatementRemoving -= OnChildStatementRemoving;
                childObserver.StatementAdded -= OnChildStatementAdded;
                childObserver.StatementMoved -= OnChildStatementMoved;
                childObserver.StatementPropertyChanged -= OnChildStatementPropertyChanged;
                childObserver.StatementScopePropertyChanged -= OnChildStatementScopePropertyChanged;
                childObserver.StatementPositionChanged -= OnStatementPositionChanged;
                childScopeStatements.Remove(statement);
                childObserver.Dispose();
            }
            else
            {
                if (!observedStatements.TryGetValue(statement, out StatementObserver childObserver))
                {
                    return;
                }

                childObserver.PropertyChanged -= OnStatementPropertyChanged;
                childObserver.PositionChanged -= OnStatementPositionChanged;

                observedStatements.Remove(statement);
                childObserver.Dispose();
            }
        }

        private void OnStatementRemoving(object sender, StatementRemovingEventArgs e)
        {
            StatementRemoving?.Invoke(this, e);
        }

        private void OnStatementRemoved(object sender, StatementRemovedEventArgs e)
        {
            // Unregisters first, so the observer is gone before subscribers react to the removal.
            UnregisterStatement(e.Statement);
            StatementRemoved?.Invoke(this, e);
        }

        private void OnStatementMoved(object sender, StatementMovedEventArgs e)
        {
            // When the old scope equals the new parent, the statement was reordered within this
            // scope and keeps its registration. Otherwise it came from another scope. The old
            // scope's observer, found through ProgramObserver, drops it and this observer
            // registers it.
            if (object.Equals(e.OldScope, e.Statement.ParentScope))
            {
                StatementMoved?.Invoke(this, e);
            }
            else
            {
                var oldScope = ProgramObserver?.GetStatementsObserver(e.OldScope);
                oldScope?.UnregisterStatement(e.Statement);

                RegisterStatement(e.Statement);
                StatementMoved?.Invoke(this, e);
            }
        }

        private void OnStatementAdded(object sender, StatementAddedEventArgs e)
        {
            // Subscribers are notified before the new statement is registered. While their
            // handlers run, its property and position changes are not yet observed here.
            StatementAdded?.Invoke(this, e);
            RegisterStatement(e.Statement);
        }

        /// <summary>
        /// The monitored container is cast to IStatement, so a container of another type throws
        /// InvalidCastException.
        /// </summary>
        private void OnStatementPropertyChanged(object sender, PropertyEventArgs e) => StatementPropertyChanged?.Invoke(this,
                                                                                                                        new StatementPropertyChangedEventArgs((IStatement)e
                                                                                                                                                                    .PropertyContainer,
                                                                                                                                                              e.ChangeType, e.Property,
                                                                                                                                                              e.OldValue));

        private void OnStatementPositionChanged(object sender, StatementPositionChangedEventArgs e) => StatementPositionChanged?.Invoke(this, e);

        /// <summary>
        /// Changes to the scope's own properties are reported as scope property changes, with the
        /// container cast to IStatementScope.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyEventArgs e) => StatementScopePropertyChanged?.Invoke(
                                                                                  this,
                                                                                  new StatementScopePropertyChangedEventArgs(
                                                                                      (IStatementScope)e.PropertyContainer, e.ChangeType, e.Property, e.OldValue));
    }
}
