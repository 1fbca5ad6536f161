/*
 * Sets up the model of the controller being generated: ControllerModelBuilder.Fill copies its
 * name, firmware version, network, team and safety data, then the model is registered with the
 * SafetyFacade.
 */
using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Fills the shared controller from the controller the code is generated for.
    /// </summary>
    public class AddLocalControllerAction : ICodeGenerationAction
    {
        private readonly IDeviceController deviceController;
        private readonly IDomainObjectNameProvider nameProvider;
        private readonly IControllerFacade controllerFacade;
        private readonly SafetyFacade safetyFacade;

        public AddLocalControllerAction(IDeviceController deviceController, IDomainObjectNameProvider nameProvider, IControllerFacade controllerFacade, SafetyFacade safetyFacade)
        {
            this.deviceController = deviceController;
            this.nameProvider = nameProvider;
            this.controllerFacade = controllerFacade;
            this.safetyFacade = safetyFacade;
        }

        public void Execute(Controller controller)
        {
            ControllerModelBuilder.Fill(controller, deviceController, nameProvider, controllerFacade);
            // Registration follows Fill so the facade sees the filled-in DeviceController;
            // InitSafetyRelationsAction later reads the facade's Controllers and Find.
            safetyFacade.Register(controller);
        }
    }
}
