/*
 * Builds supply files for newer controller firmware, where one supply file holds several modes,
 * each with its own servo file. It normalises the supply type and derives the file name and id. It
 * then asks the shared lookup chain for a NextGenerationSupplyFile, trying the connected machines
 * in turn. Each mode's servo file and the supply file get manifests and are added to the mada file
 * model. With an ENERGRIZE energy supply, a failed lookup hands over to the legacy generator.
 * Otherwise the method throws MadaConfigException.
 */
using System.IO;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing.NextGeneration;

namespace BelneVel.MadaConfiguration.FileGenerators
{
   public class NextGenerationSupplyFileGenerator : SupplyFileGenerator
   {
      public NextGenerationSupplyFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
      {
      }

      /// <summary>
      /// Maps the "-2" and "-4" variants of KSP300 and KPP300 to their base names, ignoring case.
      /// Every other value is returned unchanged. The argument must not be null, since Equals is
      /// called on it.
      /// </summary>
      private static string GetSupplyType(string supplyType)
      {
         //We don't generate files for KSP300-{2,4} because:
         //1)They're still not existent in the machine file archive (the KSPs we generate are non-chopper KSPs)
         //2)LANDALIA.MachineConfig doesn't currently represent the non-chopper KSP as an enum, so we'd just fall back
         //to the default behavior - choosing the default legacy supply file, and then failing to find it.

         if (supplyType.Equals("KSP300-4", System.StringComparison.InvariantCultureIgnoreCase))
            return "KSP300";
         if (supplyType.Equals("KPP300-4", System.StringComparison.InvariantCultureIgnoreCase))
            return "KPP300";
         if (supplyType.Equals("KSP300-2", System.StringComparison.InvariantCultureIgnoreCase))
            return "KSP300";
         if (supplyType.Equals("KPP300-2", System.StringComparison.InvariantCultureIgnoreCase))
            return "KPP300";

         return supplyType;
      }

      protected override string Generate(SupplyConfiguration supply)
      {
         string supplyType = GetSupplyType(supply.SupplyType);
         // Clocking voltage is not part of the name. For example, "KSP300-4" at 600 V with ballast
         // 500 gives "KSP300_600V_500.xml" and id "KSP300_600V_500".
         var supplyFileName = $"{supplyType}_{supply.SupplyVoltage}V_{supply.BallastResistor}.xml";
         var supplyId = Path.GetFileNameWithoutExtension(supplyFileName);
         foreach (var machine in supply.Machines)
         {
            DebugLogger.WriteInfo("CodeGeneration", "Try to generate supply file " + supplyFileName + " for machine " + machine.DisplayName);
            DebugLogger.WriteInfo("CodeGeneration", $"Supply voltage is {supply.SupplyVoltage}, type is {supply.SupplyType}.");

            // A file of the legacy type, such as the one built by the default provider, comes back
            // as null here because of the typed cast in GetSupplyFile.
            var supplyFile = GetSupplyFile<NextGenerationSupplyFile>(machine, supply, supplyId, supplyFileName);
            if (supplyFile != null)
            {
               // Each mode has its own config and servo file, and each servo file is registered as
               // a separate file.
               var configs = supplyFile.Modes.Modes.Select(mode => mode.Config);
               foreach (var config in configs)
               {
                  // Only the bare file name is kept, so a stored path like "a\b\S.xml" becomes
                  // "ServoFile/S.xml" in the config and deploys under Common\ServoFile.
                  var servoFileName = Path.GetFileName(config.ServoFileName);
                  config.ServoFileName = "ServoFile/" + servoFileName;
                  config.ServoFile.Manifest = new ExternalFileManifest
                  {
                     ElementType = "Config",
                     AdditionType = ExternalFileAdditionType.CopyOverrideIfExistsAndCreateFolder,
                     ActionParameter = Path.Combine(@"Config:\User\Common\ServoFile\", servoFileName)
                  };
                  MadaFileModel.AddFile(config.ServoFile);
               }

               supplyFile.Manifest = new ExternalFileManifest
               {
                  ElementType = "Config",
                  ActionParameter = Path.Combine(TargetDirectory, supplyFile.FileName),
                  AdditionType = ExternalFileAdditionType.CopyOverrideIfExistsAndCreateFolder
               };
               // The supply file is added after all of its servo files.
               MadaFileModel.AddFile(supplyFile);

               return supplyFile.FileName;
            }

            // in some cases, suppport in mada is ignored by MC:
            // e.g. if one requests ksp300v450b56 with 8.7 => will result in 
            // an error even though legacy file is available
            if (supply.EnergySupplyType == EnergySupplyType.ENERGRIZE)
            {
               // This hand-over happens for the first machine whose lookup fails, so later
               // machines are not tried. The legacy generator re-reads machines and values from
               // the controller component and throws if it also finds nothing.
               var generator = new LegacySupplyFileGenerator(MadaFileGeneratorFactory, MadaFileModel, ParametersFactory, EnvironmentContext);
               return generator.GenerateMadaFile(supply.ControllerComponent, supply.BallastResistor);
            }
         }

         // Reached when there are no machines, or when every lookup failed and the energy supply
         // type is not ENERGRIZE.
         DebugLogger.WriteError("CodeGeneration", "Could not generate supply file with the name " + supplyFileName + " (Supply ID = " + supplyId + ").");
         var message = string.Format(Properties.Resources.SupplyDataNotAvailable, supplyId);
         throw new MadaConfigException(ExceptionSource.ApplicationLogic, message, "SupplyDataNotAvailable", supplyId);
      }
   }
}
