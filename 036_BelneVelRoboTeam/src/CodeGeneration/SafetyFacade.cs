using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Keeps the code generation's controllers by their project controllers, so the safety relations of the
    /// project can be drawn between them.
    /// </summary>
    public class SafetyFacade
    {
        private readonly Dictionary<IDeviceController, Controller> controllers = new Dictionary<IDeviceController, Controller>();

        public IEnumerable<Controller> Controllers
        {
            get { return controllers.Values; }
        }

        public void Register(Controller controller)
        {
            controllers[controller.DeviceController] = controller;
        }

        public Controller Find(IDeviceController deviceController)
        {
            Controller controller;
            return deviceController != null && controllers.TryGetValue(deviceController, out controller) ? controller : null;
        }
    }
}
