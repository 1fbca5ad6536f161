/*
 * Enumerates PROFIsafe modes, with NoProfiSafe as the zero value.
 */
namespace BelneVel.SafetyBusconfigService.Domain
{
    internal enum ProfiSafeMode
    {
        NoProfiSafe = 0,
        ProfiSafe24 = 1,
        ProfiSafe24IPara = 2,
        ProfiSafe261 = 3,
        ProfiSafe261Ipara = 4
    }
}
