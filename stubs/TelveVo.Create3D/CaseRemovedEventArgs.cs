// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised by a switch statement when a case branch was removed.</summary>
    public class CaseRemovedEventArgs : EventArgs
    {
        public CaseRemovedEventArgs(ICaseScope caseScope)
        {
            CaseScope = caseScope;
        }

        public ICaseScope CaseScope { get; }
    }
}
