/*
 * Debug switches that combine as bits; ViewMode equals RdpOnly plus AlwaysAllowConnect, which is
 * 3.
 */
using System;

namespace BelneVel.Vrp.Repository
{
    [Flags]
    public enum RepositoryDebugFlags
    {
        None = 0,
        RdpOnly = 1,
        AlwaysAllowConnect = 2,
        ActivityLeds = 4,
        ViewMode = RdpOnly | AlwaysAllowConnect,
    }
}
