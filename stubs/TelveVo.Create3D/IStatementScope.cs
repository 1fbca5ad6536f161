// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelveVo.Create3D
{
    public partial interface IStatementScope : INamed, IWrapper, IApiType, IInterpolatable
    {
        IStatement ParentStatement { get; }
        ReadOnlyCollection<IStatement> Statements { get; }
        T AddStatement<T>() where T : IStatement;
        event EventHandler<StatementAddedEventArgs> StatementAdded;
        event EventHandler<StatementMovedEventArgs> StatementMoved;
        event EventHandler<StatementRemovingEventArgs> StatementRemoving;
        event EventHandler<StatementRemovedEventArgs> StatementRemoved;

        int StatementCount { get; }

        event EventHandler<ScopeExecutedEventArgs> ScopeExecuted;

        IntPtr ScopePtr { get; }

        IStatement AddStatement(Type typeOfStatement, bool isRestored);

        IStatement AddStatement(IStatement basedOn, bool cloneContent);

        IStatement AddStatementBegin(Type typeOfStatement);

        void AddStatementEnd(IStatement statement);

        void Clear();

        void DeleteStatement(IStatement statement);

        IStatement GetStatement(int index);

        void InsertStatement(IStatement statement, int index);

        void MoveStatement(IStatement statement, int index);
    }
}
