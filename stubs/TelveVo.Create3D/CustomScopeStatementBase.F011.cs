// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Linq;

namespace TelveVo.Create3D
{
    public abstract partial class CustomScopeStatementBase
    {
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
