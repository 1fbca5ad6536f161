/*
 * Flag set of reversing errors; each value is a distinct bit, so errors combine, for example 1 | 8
 * gives 9, and None is zero.
 */
using System;

namespace BelneVel.Editors.Common.Reversing
{
    [Flags]
    public enum ReverseError
    {
        None = 0,
        MIXEDMOTIONSOLDNEW = 1,
        MIXEDMOTIONSSINGLESPLINEBLOCK = 2,
        CIRCWITHANGLEINCLUDED = 4,
        NOMOTIONSDETECTED = 8,
        INTERNALERROR = 0x10,
        MIXEDMOTIONS = 0x20,
    }
}
