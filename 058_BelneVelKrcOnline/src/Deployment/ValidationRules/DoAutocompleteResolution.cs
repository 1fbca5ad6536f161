/*
 * A resolution that, when applied, looks up the command registered as
 * "CellConfiguration.CompleteControllerCommand" in the command manager given to the constructor.
 * It executes that command with the stored controller and device info as its argument array.
 */
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.Properties;
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class DoAutocompleteResolution : DeploymentConflictResolution
    {
        private readonly ISyritiaCommandManager commandManager;
        private readonly IDeviceController deviceController;
        private readonly FullDeviceInfo fullDeviceInfo;

        public DoAutocompleteResolution(
            ISyritiaCommandManager commandManager,
            IDeviceController deviceController,
            FullDeviceInfo fullDeviceInfo) : base(Resources.AutocompleteHeader,
            Resources.AutocompleteDescription)
        {
            this.commandManager = commandManager;
            this.deviceController = deviceController;
            this.fullDeviceInfo = fullDeviceInfo;
        }

        public ISyritiaCommandManager CommandManager { get; set; }

        public override void ResolveOverride()
        {
            var command = commandManager.GetCommandInfo("CellConfiguration.CompleteControllerCommand");
            // The argument order is controller first, then device info; the first Execute argument
            // is null.
            command.Command.Execute(null, new object[] {deviceController, fullDeviceInfo});
        }
    }
}
