/*
 * Bit flags for where implicit use applies; Default equals Itself, and WithMembers is 3.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members,
    }
}
