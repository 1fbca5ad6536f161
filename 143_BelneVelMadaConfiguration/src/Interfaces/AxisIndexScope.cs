/*
 * Obsolete axis index scope; Interpolator is an alias of Controller, so both equal 0 and compare
 * as the same value.
 */
using System;

namespace BelneVel.MadaConfiguration.Interfaces
{
    [Obsolete("Not needed anymore. Use the method IKinematiNode.GetIndex() instead, this uses the IndexScope enum")]
    public enum AxisIndexScope
    {
        Controller = 0,
        Machine = 1,
        // Names used by the MadaConfiguration code.
        Interpolator = Controller
    }
}
