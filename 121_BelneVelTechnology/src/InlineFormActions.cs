/*
 * Bit flags for inline form actions, combined and tested with bitwise AND.
 */
using System;

namespace BelneVel.Technology
{
    [Flags]
    public enum InlineFormActions
    {
        None = 0,
        New = 1,
        Change = 2,
        Convert = 4,
        NewOrChange = New | Change,
        All = New | Change | Convert
    }
}
