/*
 * Fills the KNet file model with the local controller and then every team controller, the latter
 * added with false. It sets the VLAN flag and enqueues the resulting Knet object as a Development
 * file.
 */
using System.Collections;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.CodeGeneration.Helper;
using BelneVel.RoboTeam.Interfaces;
using DeviceManagementInterfaces = BelneVel.DeploymentPackage;
using ExternalFileAdditionType = BelneVel.Atoms.Device.ExternalFileAdditionType;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public class KnetGenerationAction : CompleteFileGenerator, ICodeGenerationAction
	{
		private const string TimeSyncEnabledProperty = "TimeSyncSettings/TimeSyncEnabled";
		private const string VlanProperty = "TimeSyncSettings/VlanTaggingEnabled";
		private readonly IKnetModel fileModel;

		public KnetGenerationAction(IKnetModel fileModel, Queue buildResults)
			: base(buildResults, "Config:\\User\\Common\\KNet.xml")
		{
			this.fileModel = fileModel;
		}

		public void Execute(Controller controller)
		{
			fileModel.AddController(controller);
			// VLAN is on for any cooperation mode except NoCooperation; without cooperation it
			// needs advanced time sync support and both properties set to true, where an absent
			// property counts as false.
			fileModel.VLanActive = controller.TeamConfiguration.CooperationMode != RoboTeamCooperationMode.NoCooperation ||
				(TimeSynchronizationHelper.AreAdvancedTimeSyncFeaturesSupported(controller.DeviceController) &&
					controller.DeviceController.PropertiesRoot.GetValue(TimeSyncEnabledProperty, false) &&
					controller.DeviceController.PropertiesRoot.GetValue(VlanProperty, false));
			foreach (var teamController in controller.TeamConfiguration.TeamControllers)
			{
				fileModel.AddController(teamController, false);
			}
			AddToBuildResults(fileModel.Knet, true, ExternalFileAdditionType.Development);
		}
	}
}
