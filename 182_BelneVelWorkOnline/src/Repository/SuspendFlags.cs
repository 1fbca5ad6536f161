/*
 * Bit flags; All combines Events and Handler into the value 3.
 */
using System;

namespace BelneVel.WorkOnline.Repository
{
    [Flags]
    public enum SuspendFlags
    {
        Events = 1,
        Handler = 2,

        All = Events | Handler,
    }
}
