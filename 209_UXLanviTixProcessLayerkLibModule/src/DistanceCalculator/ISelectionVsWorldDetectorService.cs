/*
 * Contract returning the currently selected simulation component for selection-versus-world
 * checks.
 */
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator
{
    internal interface ISelectionVsWorldDetectorService
    {
        ISimComponent GetSelectedSimComponent();
    }
}
