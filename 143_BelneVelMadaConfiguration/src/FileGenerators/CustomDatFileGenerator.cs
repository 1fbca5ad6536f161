/*
 * Adjusts the controller's custom KRL data model before it is written, unless the model is still
 * in its Prefilled state. When any kinematic machine has a ServoGun node or a GunType property,
 * the first bit of $ASYNC_MODE is set and other bits are kept. $ASYNC_MODE is then forced to
 * array-style output. Afterwards a fixed set of variables is deleted; six more are removed only on
 * firmware 9.0 or newer.
 */
using System;
using BelneVel.Atoms;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.MadaConfiguration.Interfaces;
using static BelneVel.AtomsServices.ExtensionMethods.DeviceControllerExtensions;
using static BelneVel.AtomsServices.Interfaces.CodeGeneration.FileModelState;
namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class CustomDatFileGenerator : MadaFileGenerator
	{
		private readonly IKrlDatModel model;

		public CustomDatFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel,
			IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IKrlDatModel model)
			: base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
		{
			this.model = model;
		}

		public void GenerateMadaFile()
		{
			if(model.State == Prefilled)
			{
				return;
			}

			SwitchAsyncMode();
			Cleanup();
		}

		private void Cleanup()
		{
			// The firmware version comparison uses System.Version ordering, so both 9.0 and 9.1
			// count as new and delete the six extra variables.
			if(DeviceController.GetFirmwareVersion() >= new System.Version(9, 0))
			{
				model.DeleteVariable("$ABS_CONVERT");
				model.DeleteVariable("$COOP_UPDATE");
				model.DeleteVariable("$SYNCLINESELECTMASK");
				model.DeleteVariable("$TECH_FUNC");
				model.DeleteVariable("$TP_COOP_UPDATE");
				model.DeleteVariable("$TP_WS_UPDATE");
			}
			model.DeleteVariable("$OPC_PAR_INT");
			model.DeleteVariable("$OPC_PAR_REAL");
			model.DeleteVariable("$OPC_PAR_STRING");
			model.DeleteVariable("$OPC_PAR_BOOL");
		}

		private void SwitchAsyncMode()
		{
			bool hasAnyServoGun = false;
			bool hasGunTypePropertyValue = false;

			// Each flag latches once true, and the loop stops early as soon as both have been
			// found.
			foreach(var kinematicMachine in MadaServices.GetKinematicMachines(DeviceController))
			{
				if(!hasAnyServoGun)
				{
					hasAnyServoGun = kinematicMachine.PropertiesRoot.ContainsNode("ServoGun");
				}

				if(!hasGunTypePropertyValue)
				{
					hasGunTypePropertyValue = kinematicMachine.PropertiesRoot.ContainsProperty("GunType");
				}

				if(hasGunTypePropertyValue && hasAnyServoGun)
				{
					break;
				}
			}

			// A missing $ASYNC_MODE is treated as 0, so setting the bit creates it with value 1.
			int asyncModeValue = 0;
			KrlIntegerClass asyncMode = model.GetVariable<KrlIntegerClass>("$ASYNC_MODE");
			if(asyncMode != null)
			{
				asyncModeValue = asyncMode.Value;
			}

			if(hasAnyServoGun || hasGunTypePropertyValue)
			{
				// Only bit 0 is forced on, e.g. an existing value 4 becomes 5 and an existing 1
				// stays 1.
				model.SetVariable("$ASYNC_MODE", asyncModeValue | 1);
			}

			// The variable is fetched again because SetVariable may just have created it;
			// OutputStyle is set on whatever instance exists afterwards.
			asyncMode = model.GetVariable<KrlIntegerClass>("$ASYNC_MODE");
			if(asyncMode != null)
			{
				asyncMode.OutputStyle = OutputStyle.AlwaysArrayStyle;
			}
		}
	}
}
