/*
 * Builds the supply file for controllers handled by the older file format. It collects the
 * machines on a supply and resolves a supply file for the first machine that yields one. It trims
 * parts the controller firmware does not understand, generates the matching servo file and
 * registers both in the mada file model. The shared lookup chain, GetSupplyFile, comes from the
 * base class. It throws MadaConfigException when no machine yields a file.
 */
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
   internal class LegacySupplyFileGenerator : SupplyFileGenerator
   {
      public LegacySupplyFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
      {
      }

      /// <summary>
      /// Same input gathering as the base method, but the Generate call below binds to this
      /// override, so the base class's firmware-version dispatch is skipped.
      /// </summary>
      public override string GenerateMadaFile(IControllerComponent supply, int ballastResistorPackPower)
      {
         var kinematicMachines = GetMachines(supply, MadaServices).ToList();
         var supplyConfiguration = new SupplyConfiguration
                                   {
                                      Machines = kinematicMachines,
                                      ControllerComponent = supply,
                                      SupplyVoltage = GetVoltage(kinematicMachines, MadaServices),
                                      ClockingVoltage = GetClockingVoltage(kinematicMachines, MadaServices),
                                      ControllerVersion = supply.DeviceController.GetFirmwareVersion(),
                                      EnergySupplyType = supply.DeviceController.GetEnergySupplyType(),
                                      SupplyType = MadaServices.GetSupplyType(supply),
                                      BallastResistor = ballastResistorPackPower
                                   };


         return Generate(supplyConfiguration);
      }

      protected override string Generate(SupplyConfiguration supply)
      {
         // Both names combine type, voltage, ballast power and clocking voltage. The id is used
         // for catalog lookups and error messages, and the file name is used for lookups in the
         // machine's archive.
         var supplyId = SupplyFile.GetSupplyNameForOutput(supply.SupplyType, supply.SupplyVoltage, supply.BallastResistor, supply.ClockingVoltage);
         var supplyFileName = SupplyFile.GetSupplyFileNameForOutput(supply.SupplyType, supply.SupplyVoltage, supply.BallastResistor, supply.ClockingVoltage);
         // The first machine whose lookup returns a file wins and ends the method. Later machines
         // are tried only when earlier ones yield nothing.
         foreach (var machine in supply.Machines)
         {
            // A null or blank clocking voltage is logged as "N/A".
            var clockingVoltage = GetClockingVoltageForLogging(supply.ClockingVoltage);
            DebugLogger.WriteInfo("CodeGeneration", "Try to generate supply file " + supplyFileName + " for machine " + machine.DisplayName);
            DebugLogger.WriteInfo("CodeGeneration", $"Supply voltage is {supply.SupplyVoltage}, clocking voltage is {clockingVoltage}, type is {supply.SupplyType}.");

            // Returns null when no source has the file, or when the source has a file of a
            // different type than SupplyFile.
            var supplyFile = GetSupplyFile<SupplyFile>(machine, supply, supplyId, supplyFileName);
            if (supplyFile != null)
            {
               SetControllerDependantProperties(supply.ControllerVersion, supplyFile);

               // The servo file is generated for the same machine and electrical values, and its
               // returned name is stored relative to a "ServoFile/" folder.
               var servoFileName = MadaFileGeneratorFactory.GetMadaFileGenerator<SupplyServoFileGenerator>().GenerateMadaFile(machine, supply.ControllerComponent, supply.BallastResistor, supply.SupplyVoltage, supply.ClockingVoltage);
               supplyFile.Config.ServoFile = "ServoFile/" + servoFileName;
               supplyFile.Manifest = new ExternalFileManifest
                                     {
                                        ElementType = "Config",
                                        ActionParameter = Path.Combine(TargetDirectory, supplyFile.FileName), 
                                        AdditionType = ExternalFileAdditionType.CopyOverrideIfExistsAndCreateFolder
                                     };
               MadaFileModel.AddFile(supplyFile);
               return supplyFile.FileName;
            }
         }

         // Reached when the machine list is empty or no machine produced a file.
         DebugLogger.WriteError("CodeGeneration", "Could not generate supply file with the name " + supplyFileName + " (Supply ID = " + supplyId + ").");
         var message = string.Format(Properties.Resources.SupplyDataNotAvailable, supplyId);
         throw new MadaConfigException(ExceptionSource.ApplicationLogic, message, "SupplyDataNotAvailable", supplyId);
      }

      /// <summary>
      /// Removes sections that older firmware does not accept. The version comparisons use
      /// System.Version ordering, where a missing component counts as lower, so a firmware reported
      /// as 8.7 is below 8.7.1 and loses both Properties and B6–B8.
      /// </summary>
      private void SetControllerDependantProperties(System.Version controllerVersion, SupplyFile supplyFile)
      {
         // Keeps two version parts, so firmware 8.6.3 gives "LANDALIA V8.6".
         supplyFile.Version.Info.Version = "LANDALIA V" + controllerVersion.ToString(2);
         // Firmware below 8.7.1, for example 8.7.0, gets no Properties section.
         if (controllerVersion < new System.Version(8, 7, 1))
         {
            supplyFile.Properties = null;
         }

         // Firmware below 8.7.2, for example 8.7.1, keeps Properties but drops energy values B6 to
         // B8.
         if (controllerVersion < new System.Version(8, 7, 2))
         {
            if (supplyFile.EnergyData != null)
            {
               supplyFile.EnergyData.B6 = null;
               supplyFile.EnergyData.B7 = null;
               supplyFile.EnergyData.B8 = null;
            }
         }
      }
   }
}
