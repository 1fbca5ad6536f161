/*
 * Flags for a line's indentation effect and block kind; each value is one bit, so Fold | If is
 * 0x30, and with Unknown at 1 no member is zero, so default(IndentationType) matches no name.
 */
using System;

namespace BelneVel.Editors.Krl
{
    [Flags]
    internal enum IndentationType
    {
        Unknown = 1,
        IncreasesIndent = 2,
        DecreasesIndent = 4,
        Loop = 8,
        Fold = 0x10,
        If = 0x20,
        Function = 0x40,
        While = 0x80,
        For = 0x100,
        Repeat = 0x200,
        Switch = 0x400,
        Case = 0x800,
        Spline = 0x1000,
    }
}
