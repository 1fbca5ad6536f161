using System;

namespace BelneVel.RuntimeTools
{
    /// <summary>
    /// Flags may be combined, for example Enabled | Checked gives 3.
    /// </summary>
    [Flags]
    public enum LandaliaCommandStates
    {
        Nothing = 0, // kein Status
        Enabled = 1, // ausführbar
        Checked = 2, // bei Toggle-Commandos gesetzt
        Hidden = 4, // unsichtbar im Menu oder Toolbar
    }
}
