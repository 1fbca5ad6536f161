/*
 * Creates a DefaultSafetyNode at depth 0 for a controller; SafetyTree then sets its MaxChildCount.
 */
namespace BelneVel.RoboTeam.SafetyTreeModel
{
    using SafetyTreeModel.Interfaces;

    using Atoms.Device;

    public class DefaultSafetyNodeFactory : ISafetyNodeFactory
    {
        public ISafetyNode GetSafetyNode(IDeviceController controller)
        {
            return new DefaultSafetyNode { DeviceController = controller, Depth = 0 };
        }
    }
}
