/*
 * Writes the cooperation flags of $option.dat through a variable provider and, from firmware 9.0
 * on, deletes four variables through the module wrapper. In the factory both wrap the same
 * $option.dat model.
 */
using BelneVel.Krl.CodeGeneration;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
	public class OptionDatGenerationAction : ICodeGenerationAction
	{
		private readonly KrlModuleModelWrapper module;

		private readonly IVariableProvider variableProvider;

		public OptionDatGenerationAction(IVariableProvider variableProvider, KrlModuleModelWrapper module)
		{
			this.module = module;
			this.variableProvider = variableProvider;
		}

		public void Execute(Controller controller)
		{
			var cooperationMode = controller.TeamConfiguration.CooperationMode;
			// $MOTIONCOOP is true only in SafetyModeControl; every other mode writes false.
			variableProvider.SetPrimitive("$MOTIONCOOP", cooperationMode == AtomsServices.ExtensionMethods.RoboTeamCooperationMode.SafetyModeControl);
			// $PROGCOOP mirrors team membership, independent of the cooperation mode.
			variableProvider.SetPrimitive("$PROGCOOP", controller.TeamConfiguration.IsTeamMember);
			Cleanup(controller);			
		}

	    private void Cleanup(Controller controller)
	    {
            // From firmware 9.0 onward these variables are removed from $option.dat; a null
            // firmware version leaves them untouched.
            if (controller.FirmwareVersion != null && controller.FirmwareVersion >= new System.Version(9, 0))
            {
                module.DeleteVariable("$T2_OV_REDUCE");
                module.DeleteVariable("$IMPROVEDMIXEDBLENDING");
                module.DeleteVariable("$IMPROVEDSPLINEGEOMETRY");
                module.DeleteVariable("$SPL_MIXEDBLENDING_OPT");
            }	        
	    }
	}
}
