/*
 * Gives a controller's axis data either as one object or as a list of axes.
 */
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Contracts
{
    public interface ISafetyAxesDataProv
    {
        ISafetyAxisData GetAxesData(string controllerId);

        IList<ISafetyAxis> GetAxesList(string controllerId);
    }
}
