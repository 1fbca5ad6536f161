// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>The host's base of add-on statements that hold statements of their own.</summary>
    public abstract partial class CustomScopeStatementBase : CustomStatementBase, IStatementScope, ICustomScopeStatement
    {
        private readonly List<IStatement> statements = new List<IStatement>();

        public event EventHandler<StatementAddedEventArgs> StatementAdded;

        public event EventHandler<StatementMovedEventArgs> StatementMoved;

        public event EventHandler<StatementRemovingEventArgs> StatementRemoving;

        public event EventHandler<StatementRemovedEventArgs> StatementRemoved;

        public IStatement ParentStatement => this;

        /// <summary>The statements as they are now (the host hands out a new collection each time, so callers may
        /// delete statements while they go through it).</summary>
        public ReadOnlyCollection<IStatement> Statements => new ReadOnlyCollection<IStatement>(new List<IStatement>(this.statements));

        public T AddStatement<T>() where T : IStatement
        {
            T statement = Activator.CreateInstance<T>();
            if (statement is CustomStatementBase custom)
            {
                custom.ParentScope = this;
                custom.Routine = this.Routine;
            }

            this.statements.Add(statement);
            (statement as CustomStatementBase)?.OnAdd();
            this.StatementAdded?.Invoke(this, new StatementAddedEventArgs(statement));
            return statement;
        }

        /// <summary>Removes a statement of this scope, telling listeners before and after.</summary>
        public void RemoveStatement(IStatement statement)
        {
            if (!this.statements.Contains(statement))
            {
                return;
            }

            this.StatementRemoving?.Invoke(this, new StatementRemovingEventArgs(statement));
            (statement as CustomStatementBase)?.OnRemove();
            this.statements.Remove(statement);
            this.StatementRemoved?.Invoke(this, new StatementRemovedEventArgs(statement));
        }

        /// <summary>Moves a statement from another scope into this one.</summary>
        public void MoveStatement(IStatement statement, IStatementScope oldScope)
        {
            this.statements.Add(statement);
            if (statement is CustomStatementBase custom)
            {
                custom.ParentScope = this;
            }

            this.StatementMoved?.Invoke(this, new StatementMovedEventArgs(statement, oldScope));
        }

        public int StatementCount => this.Statements.Count;

        /// <summary>Removes a statement of this scope (see <see cref="RemoveStatement"/>).</summary>
        public void DeleteStatement(IStatement statement) => this.RemoveStatement(statement);

        /// <summary>Adds a new statement of the type at the index (the end when the index is past it).</summary>
        public T AddStatement<T>(int index) where T : IStatement
        {
            T statement = this.AddStatement<T>();
            if (index >= 0 && index < this.Statements.Count - 1)
            {
                this.statements.Remove(statement);
                this.statements.Insert(index, statement);
            }

            return statement;
        }

        public event EventHandler<ScopeExecutedEventArgs> ScopeExecuted;

        public IntPtr ScopePtr => this.Pointer;

        /// <summary>Adds a new statement of the type at the end of this scope.</summary>
        public IStatement AddStatement(Type typeOfStatement, bool isRestored)
        {
            IStatement statement = this.AddStatementBegin(typeOfStatement);
            (statement as CustomStatementBase)?.Initialize(isRestored);
            this.AddStatementEnd(statement);
            return statement;
        }

        /// <summary>Adds a new statement of the same type as the one given, with its content when asked.</summary>
        public IStatement AddStatement(IStatement basedOn, bool cloneContent)
        {
            IStatement statement = this.AddStatementBegin(basedOn.GetType());
            if (cloneContent)
            {
                (statement as CustomStatementBase)?.Initialize(basedOn as CustomStatementBase);
            }

            this.AddStatementEnd(statement);
            return statement;
        }

        /// <summary>Creates a statement of the type for this scope without adding it yet (see <see cref="AddStatementEnd"/>).</summary>
        public IStatement AddStatementBegin(Type typeOfStatement)
        {
            var statement = (IStatement)Activator.CreateInstance(typeOfStatement);
            if (statement is CustomStatementBase custom)
            {
                custom.ParentScope = this;
                custom.Routine = this.Routine;
            }

            return statement;
        }

        /// <summary>Adds a statement made by <see cref="AddStatementBegin"/> at the end of this scope.</summary>
        public void AddStatementEnd(IStatement statement)
        {
            this.InsertStatement(statement, this.statements.Count);
        }

        public void Clear()
        {
            foreach (IStatement statement in this.statements.ToArray())
            {
                this.RemoveStatement(statement);
            }
        }

        public IStatement GetStatement(int index) => index >= 0 && index < this.statements.Count ? this.statements[index] : null;

        /// <summary>Inserts the statement at the index (the end when the index is past it).</summary>
        public void InsertStatement(IStatement statement, int index)
        {
            if (statement is CustomStatementBase custom)
            {
                custom.ParentScope = this;
                custom.Routine = this.Routine;
            }

            this.statements.Insert(Math.Max(0, Math.Min(index, this.statements.Count)), statement);
            (statement as CustomStatementBase)?.OnAdd();
            this.StatementAdded?.Invoke(this, new StatementAddedEventArgs(statement));
        }

        /// <summary>Moves a statement of this scope to the index.</summary>
        public void MoveStatement(IStatement statement, int index)
        {
            int oldIndex = this.statements.IndexOf(statement);
            if (oldIndex < 0)
            {
                return;
            }

            this.statements.RemoveAt(oldIndex);
            int newIndex = Math.Max(0, Math.Min(index, this.statements.Count));
            this.statements.Insert(newIndex, statement);
            this.StatementMoved?.Invoke(this, new StatementMovedEventArgs(statement, this) { OldIndex = oldIndex, NewIndex = newIndex });
        }

        /// <summary>Tells listeners that the executor has run this scope.</summary>
        protected void OnScopeExecuted()
        {
            this.ScopeExecuted?.Invoke(this, new ScopeExecutedEventArgs(this));
        }
    }
}
