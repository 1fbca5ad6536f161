/*
 * Bit flags that can be combined with OR: Count | List gives 3, and None sets no bits.
 */
using System;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    [Flags]
    public enum MessageHelperStyle
    {
        None = 0,
        Count = 1,
        List = 2,
        Trunk = 4
    }
}
