/*
 * Looks up safety PLCs by controller id and announces their addition or removal.
 */
using System;

namespace LanviTix.SafetyPlc
{
    public interface ISafetyPlcProvider
    {
        event EventHandler PlcAdded;
        event EventHandler PlcRemoved;

        ISafetyPlc GetPlc(string controllerId);
    }
}
