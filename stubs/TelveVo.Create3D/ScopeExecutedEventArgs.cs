// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised when the executor has run a statement scope.</summary>
    public class ScopeExecutedEventArgs : EventArgs
    {
        public ScopeExecutedEventArgs(IStatementScope scope)
        {
            this.Scope = scope;
        }

        public IStatementScope Scope { get; }
    }
}
