using System;

namespace Syritia.Components
{
    /// <summary>
    /// State of a command as shown in menus and tool bars. Several names of one meaning share a value.
    /// </summary>
    [Flags]
    public enum CommandStates
    {
        None = 0,
        Disabled = None,
        Nothing = None,
        DontCare = None,
        OFF = None,
        Unchecked = None,
        NotAvailable = None,
        Unavailable = None,
        Invalid = None,
        Enabled = 1,
        Available = Enabled,
        Executable = Enabled,
        ExecuteEnabled = Enabled,
        Normal = Enabled,
        Valid = Enabled,
        Checked = 2,
        Active = Checked,
        Hidden = 4,
        Invisible = Hidden,
        Hide = Hidden,
        Visible = 8,
        Show = Visible,
    }
}
