/*
 * Writes Modules_SysBusDriver.xml as a single-module list for SysBusDriver.o. The module is active
 * only when the controller is a network member in SafetyModeControl, and the file is enqueued with
 * the default Apply addition type.
 */
using System;
using System.Collections;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.FileModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public class SysBusDriverActivationAction : CompleteFileGenerator, ICodeGenerationAction
	{
		private readonly ModuleList fileModel;

		public SysBusDriverActivationAction(ModuleList fileModel, Queue buildResults)
			: base(buildResults, "Config:\\User\\Common\\Modules_SysBusDriver.xml")
		{
			this.fileModel = fileModel;
		}

		public void Execute(Controller controller)
		{
			// A network member in any other cooperation mode, or any non-member, gets isActive
			// "false".
			var active = controller.NetworkConfiguration.IsNetworkMember && controller.TeamConfiguration.CooperationMode == RoboTeamCooperationMode.SafetyModeControl;
			// Replaces whatever modules the model held with exactly one entry.
			fileModel.Module = new ModulesModule[1];
			fileModel.Module[0] = new ModulesModule
			{
				isActive = active.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower(),
				Name = "SysBusDriver.o",
				Config = "SysBusDriver.xml",
				DisplayName = "SysBusDriver",
				Prio = "186",
				Stacksize = "65536",
				Affinity = "0",
			};
			AddToBuildResults(fileModel);
		}
	}
}
