/*
 * Event payload for a renamed Multiprog variable: the old full and short names as they were before
 * the rename, plus the variable object itself.
 */
using System;

namespace BelneVel.SignalConnection.Common
{
    public class MpVariableRenamedEventArgs : EventArgs
    {
        public MpVariableRenamedEventArgs(string oldFullName, string oldName, IMpVariable variable)
        {
            this.OldFullName = oldFullName;
            this.OldName = oldName;
            this.Variable = variable;
        }

        public string OldFullName { get; private set; }

        public string OldName { get; private set; }

        public IMpVariable Variable { get; private set; }
    }
}
