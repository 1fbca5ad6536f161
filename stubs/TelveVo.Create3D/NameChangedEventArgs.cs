// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised after a node was renamed.</summary>
    public class NameChangedEventArgs : EventArgs
    {
        public NameChangedEventArgs(string oldName, string newName)
        {
            this.OldName = oldName;
            this.NewName = newName;
        }

        public string OldName { get; }

        public string NewName { get; }
    }
}
