// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>
    /// The host's routine of a program: a named statement scope. Statements added to it are created by type,
    /// told their scope and routine, and get their add/remove steps as in any scope of the host.
    /// </summary>
    public class HostRoutine : HostPropertyContainer, IRoutine
    {
        private readonly List<IStatement> statements = new List<IStatement>();

        public HostRoutine(IProgram program, string name)
        {
            this.Program = program;
            this.Name = name;
        }

        public event EventHandler<StatementAddedEventArgs> StatementAdded;

        public event EventHandler<StatementMovedEventArgs> StatementMoved;

        public event EventHandler<StatementRemovingEventArgs> StatementRemoving;

        public event EventHandler<StatementRemovedEventArgs> StatementRemoved;

        public event EventHandler<ScopeExecutedEventArgs> ScopeExecuted;

        public string Name { get; set; }

        public IProgram Program { get; }

        /// <summary>The statements as they are now (a new collection each time, as the host hands them out).</summary>
        public IList<IStatement> Statements => new ReadOnlyCollection<IStatement>(new List<IStatement>(this.statements));

        ReadOnlyCollection<IStatement> IStatementScope.Statements => new ReadOnlyCollection<IStatement>(new List<IStatement>(this.statements));

        public IStatement ParentStatement => null;

        public int StatementCount => this.statements.Count;

        public IntPtr ScopePtr => this.Pointer;

        public Type ApiType => typeof(IRoutine);

        public T AddStatement<T>() where T : IStatement => (T)this.AddStatement(typeof(T), false);

        public T AddStatement<T>(int index) where T : IStatement
        {
            var statement = (T)this.AddStatementBegin(typeof(T));
            this.InsertStatement(statement, index);
            return statement;
        }

        public IStatement AddStatement(Type typeOfStatement, bool isRestored)
        {
            IStatement statement = this.AddStatementBegin(typeOfStatement);
            (statement as CustomStatementBase)?.Initialize(isRestored);
            this.AddStatementEnd(statement);
            return statement;
        }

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

        public IStatement AddStatementBegin(Type typeOfStatement)
        {
            var statement = (IStatement)Activator.CreateInstance(typeOfStatement, true);
            if (statement is CustomStatementBase custom)
            {
                custom.ParentScope = this;
                custom.Routine = this;
            }

            return statement;
        }

        public void AddStatementEnd(IStatement statement) => this.InsertStatement(statement, this.statements.Count);

        public void InsertStatement(IStatement statement, int index)
        {
            if (statement is CustomStatementBase custom)
            {
                custom.ParentScope = this;
                custom.Routine = this;
            }

            this.statements.Insert(Math.Max(0, Math.Min(index, this.statements.Count)), statement);
            (statement as CustomStatementBase)?.OnAdd();
            this.StatementAdded?.Invoke(this, new StatementAddedEventArgs(statement));
        }

        public IStatement GetStatement(int index) => index >= 0 && index < this.statements.Count ? this.statements[index] : null;

        public void DeleteStatement(IStatement statement)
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

        public void Clear()
        {
            foreach (IStatement statement in this.statements.ToArray())
            {
                this.DeleteStatement(statement);
            }
        }

        /// <summary>The host computes the motion of its own routines; a routine by itself adds none.</summary>
        public double StartInterpolation(IMotionTarget from) => 0.0;

        public void Interpolate(double length, ref IMotionTarget target)
        {
        }

        public void EndInterpolation()
        {
        }

        /// <summary>Tells listeners that the executor has run this routine.</summary>
        public void OnScopeExecuted() => this.ScopeExecuted?.Invoke(this, new ScopeExecutedEventArgs(this));
    }
}
