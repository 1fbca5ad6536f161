/*
 * Declares one matrix lookup with three overloads, so a caller can pass a robot as a sim
 * component, a robot or a robot controller.
 */
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    public interface IRobotHelper
    {
        Create3D.Matrix GetNullBaseInWorld(Create3D.ISimComponent robot);
        Create3D.Matrix GetNullBaseInWorld(Create3D.IRobot robot);
        Create3D.Matrix GetNullBaseInWorld(Create3D.IRobotController robot);
    }
}
