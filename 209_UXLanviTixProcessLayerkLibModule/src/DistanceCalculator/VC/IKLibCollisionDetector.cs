/*
 * A collision detector that itself exposes another collision detector it holds.
 */
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.VC
{
    public interface IKLibCollisionDetector : ICollisionDetector
    {
        ICollisionDetector CollisionDetector { get; set;  }
    }
}
