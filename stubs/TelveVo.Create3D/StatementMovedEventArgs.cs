// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial class StatementMovedEventArgs : EventArgs
    {
        public StatementMovedEventArgs(IStatement statement, IStatementScope oldScope)
        {
            this.Statement = statement;
            this.OldScope = oldScope;
        }

        public IStatement Statement { get; }

        public IStatementScope OldScope { get; }

        /// <summary>The statement's index in its old scope.</summary>
        public int OldIndex { get; set; } = -1;

        /// <summary>The statement's index in its new scope.</summary>
        public int NewIndex { get; set; } = -1;
    }
}
