// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelveVo.Create3D
{
    public partial interface IStatementScope
    {
        IStatement ParentStatement { get; }
        ReadOnlyCollection<IStatement> Statements { get; }
        T AddStatement<T>() where T : IStatement;
        event EventHandler<StatementAddedEventArgs> StatementAdded;
        event EventHandler<StatementMovedEventArgs> StatementMoved;
        event EventHandler<StatementRemovingEventArgs> StatementRemoving;
        event EventHandler<StatementRemovedEventArgs> StatementRemoved;

        int StatementCount { get; }
    }
}
