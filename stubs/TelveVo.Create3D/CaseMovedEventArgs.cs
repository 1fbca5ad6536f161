// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised by a switch statement when a case branch moved from one index to another.</summary>
    public class CaseMovedEventArgs : EventArgs
    {
        public CaseMovedEventArgs(ICaseScope caseScope, int oldIndex, int newIndex)
        {
            CaseScope = caseScope;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public ICaseScope CaseScope { get; }

        public int OldIndex { get; }

        public int NewIndex { get; }
    }
}
