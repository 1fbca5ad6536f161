/*
 * Product class flags; values combine bitwise, so KRC | KRC_SR is 5.
 */
using System;

namespace BelneVel.Dtms.Base.Configuration
{
    [Flags]
    public enum ProductClass
    {
        None = 0,
        KRC = 1,
        VKRC = 2,
        KRC_SR = 4,
    }
}
