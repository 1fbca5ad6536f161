/*
 * Contract for building a distance calculator either for one collision detector or as one
 * calculator covering a list of detectors.
 */
using System.Collections.Generic;
using LANDALIA.klib.kdist;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator
{
    internal interface IKLibDistanceCalculatorService
    {
        BaseDistanceCalculator CreateDistanceCalculator(ICollisionDetector collisionDetector);
        BaseDistanceCalculator CreateDistanceCalculators(IList<ICollisionDetector> collisionDetectors);
    }
}
