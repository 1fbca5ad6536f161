// Stand-in for the Syncfusion WinForms tree control (commercial, not served here): only the members this code calls.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum TreeSelectionMode
    {
        Single,
        MultiSelectSameLevel,
        MultiSelectAll
    }

    [Flags]
    public enum TreeViewDropPositions
    {
        None = 0,
        DropBeforeNode = 1,
        DropOnNode = 2,
        DropAfterNode = 4
    }
}
