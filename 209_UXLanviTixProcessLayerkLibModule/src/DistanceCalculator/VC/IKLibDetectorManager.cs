/*
 * Contract exposing the full list of kLib collision detectors.
 */
using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.VC
{
    public interface IKLibDetectorManager
    {
        IList<IKLibCollisionDetector> AllDetectors { get; }
    }
}
