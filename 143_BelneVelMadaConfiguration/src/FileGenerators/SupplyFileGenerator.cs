/*
 * Generates and registers supply files for a controller's power supply. GenerateMadaFile collects
 * the machines on the supply and checks that they agree on intermediate-circuit and clocking
 * voltage. It then reads firmware and supply data into a SupplyConfiguration. Generate picks the
 * newer or the legacy subclass by firmware version, and both subclasses call GetSupplyFile. That
 * method tries the machine's own catalog, two fixed catalogs, the machine's external-file archive
 * and finally a default file built from supply current data. The base class also holds the shared
 * target directory and the helpers for names, voltages and energy data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Files.SupplyFile;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Parsing.NextGeneration;
using SupplyFile = BelneVel.MadaConfiguration.Parsing.SupplyFile;

namespace BelneVel.MadaConfiguration.FileGenerators
{
   public class SupplyFileGenerator : MadaFileGenerator
   {
      private IOutputWindow outputWindow;
      /// <summary>
      /// Controller folder that supply files are deployed to. Subclasses combine it with the file
      /// name in each manifest.
      /// </summary>
      protected readonly string TargetDirectory = @"Config:\User\Common\Supply\";

      public SupplyFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext) : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
      {
      }

      public IOutputWindow Output
      {
         // Created on first access and reused afterwards.
         get { return this.outputWindow ?? (this.outputWindow = OutputWindow.GetInstance("BelneVel.CodeGeneration")); }
      }

      public virtual string GenerateMadaFile(IControllerComponent supply, int ballastResistorPackPower)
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

      /// <summary>
      /// Swaps every "KPP" with "KSP" or the reverse, so both supply families are tried. "KPP" is
      /// checked first, so a name holding both only has its KPP parts changed. Names with neither
      /// are returned unchanged.
      /// </summary>
      internal static string GetAlternativeSupplyName(string candidate)
      {
         if (candidate.Contains("KPP"))
            return candidate.Replace("KPP", "KSP");

         if (candidate.Contains("KSP"))
            return candidate.Replace("KSP", "KPP");

         return candidate;
      }

      /// <summary>
      /// Returns 0 for an empty list. A 0 from an earlier machine is overwritten without a check.
      /// For example, voltages 0 then 600 give 600, while 600 then 0 or 600 then 560 throw
      /// MadaConfigException.
      /// </summary>
      internal static int GetVoltage(IEnumerable<IKinematicMachine> kinematicMachines, IMadaServices madaServices)
      {
         int retVal = 0;
         foreach (var machine in kinematicMachines)
         {
            int intermediateCircuitVoltage = madaServices.GetIntermediateCircuitVoltage(machine);

            if (retVal > 0 && retVal != intermediateCircuitVoltage)
            {
               throw new MadaConfigException(ExceptionSource.ApplicationLogic, "Different intermediate circuit voltages");
            }

            retVal = intermediateCircuitVoltage;
         }

         return retVal;
      }

      protected static string GetClockingVoltageForLogging(string clockingVoltage)
      {
         if (!string.IsNullOrWhiteSpace(clockingVoltage))
         {
            return clockingVoltage;
         }

         return "N/A";
      }

      /// <summary>
      /// Firmware 8.7.4 and above uses the newer format, and 8.7.3 and below uses the legacy one.
      /// The subclasses override this method, so the dispatch runs only on instances of this base
      /// class. The chosen generator gets this instance's MadaServices and DeviceController.
      /// </summary>
      protected virtual string Generate(SupplyConfiguration supply)
      {
         if (supply.ControllerVersion >= new System.Version(8, 7, 4))
         {
            var generator = new NextGenerationSupplyFileGenerator(MadaFileGeneratorFactory, MadaFileModel, ParametersFactory, EnvironmentContext)
                            {
                               MadaServices = MadaServices,
                               DeviceController = DeviceController
                            };
            return generator.Generate(supply);
         }
         else
         {
            var generator = new LegacySupplyFileGenerator(MadaFileGeneratorFactory, MadaFileModel, ParametersFactory, EnvironmentContext)
                            {
                               MadaServices = MadaServices,
                               DeviceController = DeviceController
                            };
            return generator.Generate(supply);
         }
      }

      /// <summary>
      /// Sources are tried in order, and the first non-null result is cast with "as". A file of
      /// another type than T therefore yields null, not the next source. The catalogs are searched
      /// by id and the archive by file name, each also with its KPP/KSP alternative.
      /// </summary>
      protected T GetSupplyFile<T>(IKinematicMachine machine, SupplyConfiguration supply, string supplyId, string supplyFileName) where T : class
      {
         string alternativeSupplyId = GetAlternativeSupplyName(supplyId);
         string alternativeFileName = GetAlternativeSupplyName(supplyFileName);

         return (GetFromCatalog(machine, machine.GetOriginalCatalogName(), supply.ControllerVersion, supplyId, alternativeSupplyId) ??
                 GetFromCatalog(machine, "Robots", supply.ControllerVersion, supplyId, alternativeSupplyId) ??
                 GetFromCatalog(machine, "RobotsInternal", supply.ControllerVersion, supplyId, alternativeSupplyId) ??
                 GetFromMachine(machine, supply.ControllerVersion, supplyFileName, alternativeFileName) ??
                 GetFromDefaultFileProvider(supply.ControllerComponent, supply.BallastResistor, supply.SupplyVoltage, supply.ClockingVoltage, supply.SupplyType)) as T;
      }

      /// <summary>
      /// Returns null when there are no machines or all report null. Values are compared as exact
      /// strings, so "400" and "400V" count as different and throw. A null after a non-null value
      /// also throws.
      /// </summary>
      protected static string GetClockingVoltage(IEnumerable<IKinematicMachine> kinematicMachines, IMadaServices madaServices)
      {
         string retVal = null;

         foreach (var machine in kinematicMachines)
         {
            string clockingVoltage = madaServices.GetClockingVoltage(machine);

            if (retVal != null && retVal != clockingVoltage)
            {
               throw new MadaConfigException(ExceptionSource.ApplicationLogic, "Different clocking voltages");
            }

            retVal = clockingVoltage;
         }

         return retVal;
      }

      /// <summary>
      /// Names are tried in order. Variants are looked up by the first three version parts, for
      /// example "8.7.4", so the firmware version must carry at least three components. A variant
      /// with a referenced file returns right away when the files catalog exists. Otherwise its
      /// inline SupplyData is used if not empty, and then the next name is tried.
      /// </summary>
      private static ISupplyFile GetFromCatalog(IKinematicMachine machine, string catalogName, Version firmwareVersion, params string[] supplyNames)
      {
         IFilesCatalog filesCatalog = machine.GetFilesCatalog(catalogName);
         ISupplyCatalog supplyCatalog = machine.GetSupplyCatalog(catalogName);

         foreach (var supplyName in supplyNames)
         {
            var variant = supplyCatalog?.GetSupplyVariant(supplyName, firmwareVersion.ToString(3));

            if (supplyCatalog != null && variant != null)
            {
               if (variant.SupplyFile != null && filesCatalog != null)
               {
                  var fileData = filesCatalog.GetFile(variant.SupplyFile.Id);
                  var supplyFile = SupplyFileFactory.GetSupplyFile(fileData?.Content.ToStringUtf8(), firmwareVersion, variant.SupplyFile.Name);

                  return LoadSupplyServoFiles(supplyFile, variant, filesCatalog, firmwareVersion);
               }

               if (!string.IsNullOrEmpty(variant.SupplyData.ToStringUtf8()))
               {
                  return SupplyFileFactory.GetSupplyFile(variant.SupplyData.ToStringUtf8(), firmwareVersion, variant.SupplyDataName);
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Only the newer multi-mode format gets servo files. Each variant mode is matched to a file
      /// mode by setup id, ignoring case. A mode with no match, or with no file in the catalog, is
      /// left without a servo file. SingleOrDefault throws when two file modes share a setup id.
      /// </summary>
      private static ISupplyFile LoadSupplyServoFiles(ISupplyFile genericSupplyFile, SupplyVariant supplyVariant, IFilesCatalog filesCatalog, Version controllerVersion)
      {
         var energyRecuperationSupplyFile = genericSupplyFile as NextGenerationSupplyFile;
         if (energyRecuperationSupplyFile != null)
         {
            foreach (var mode in supplyVariant.Modes)
            {
               var servoFile = filesCatalog.GetFile(mode.ServoFile.Id);
               var supplyMode = energyRecuperationSupplyFile.Modes.Modes.SingleOrDefault(m => m.Setup.Equals(mode.SetupId, StringComparison.InvariantCultureIgnoreCase));

               if (servoFile != null && supplyMode != null)
               {
                  supplyMode.Config.ServoFile = SupplyServoFile.Read(servoFile.Content.ToStringUtf8(), controllerVersion, servoFile.Name);
               }
            }

            return energyRecuperationSupplyFile;
         }

         return genericSupplyFile;
      }

      /// <summary>
      /// Looks for "Mada\Model\SupplyServo\&lt;name&gt;" in the machine's external-file archive,
      /// trying each name in turn. It returns null when the machine has no root or no archive, or
      /// when no name exists.
      /// </summary>
      private static ISupplyFile GetFromMachine(IDomainObject machine, Version firmwareVersion, params string[] supplyNames)
      {
         if (machine.Root() != null)
         {
            IArchiveFolder externalFilesRepository = BelneVel.AtomsServices.Commands.ExternalFilesUtilities.GetExternalFilesRepository(machine);
            foreach (var supplyName in supplyNames)
            {
               string path = System.IO.Path.Combine(@"Mada\Model\SupplyServo", supplyName);
               if (externalFilesRepository != null && externalFilesRepository.FileExists(path))
                  return SupplyFile.Read(externalFilesRepository.GetFile(path).OpenRead(), firmwareVersion, supplyName);
            }
         }

         return null;
      }

      /// <summary>
      /// When exactly one connected machine is a robot, only that robot is used for voltages and
      /// lookups. Otherwise all machines are kept. More than one robot makes SingleOrDefault throw.
      /// </summary>
      protected static IEnumerable<IKinematicMachine> GetMachines(IControllerComponent supply, IMadaServices madaServices)
      {
         IEnumerable<IKinematicMachine> kinematicMachines = madaServices.GetMachinesConnectedToSupply(supply);

         IList<IKinematicMachine> kinematicMachinesList = kinematicMachines as IList<IKinematicMachine>
                                                          ?? kinematicMachines.ToList();

         IKinematicMachine robot = kinematicMachinesList.SingleOrDefault(m => m.IsRobot);
         if (robot != null)
         {
            kinematicMachinesList = new List<IKinematicMachine>
                       {
                          robot
                       };
         }

         return kinematicMachinesList;
      }

      /// <summary>
      /// Looks up energy values by the controller's configured supply voltage and the ballast
      /// power. Only B1 to B5 are copied, and the result is null when the database has no entry.
      /// </summary>
      private Parsing.EnergyData GetEnergyData(int ballastResistorPackPower)
      {
         Parsing.EnergyData energyData = null;

         var parameters = ParametersFactory.GetParameters<IControllerParametersKrc>(DeviceController, EnvironmentContext);
         var krcEnergyData = MadaDataBase.GetEnergyData(parameters.SupplyVoltage.Value, ballastResistorPackPower);

         if (krcEnergyData != null)
         {
            energyData = new Parsing.EnergyData
            {
               B1 = krcEnergyData.B1,
               B2 = krcEnergyData.B2,
               B3 = krcEnergyData.B3,
               B4 = krcEnergyData.B4,
               B5 = krcEnergyData.B5
            };
         }
         return energyData;
      }

      /// <summary>
      /// The default file is built only when current data exists for the given supply, ballast,
      /// voltage and clocking voltage. It is named with the same helper the legacy generator uses
      /// for its output name.
      /// </summary>
      private ISupplyFile GetFromDefaultFileProvider(IControllerComponent supply, int ballastResistor, int voltage, string clockingVoltage, string type)
      {
         var supplyCurrent = MadaServices.GetSupplyCurrent(supply, ballastResistor, voltage, clockingVoltage);

         if (supplyCurrent != null)
         {
            return new SupplyFile(GetVersion(null), TargetDirectory, type, voltage, ballastResistor, clockingVoltage, null)
            {
               KrcVersion = VersionToGenerateFor,
               EnergyData = GetEnergyData(ballastResistor),
               FileName = SupplyFile.GetSupplyFileNameForOutput(type, voltage, ballastResistor, clockingVoltage),
               Current = new Parsing.Current
               {
                  MaxCurrent60s = supplyCurrent.MaxCurrent60s,
                  MaxCurrent30s = supplyCurrent.MaxCurrent30s,
                  MaxCurrent1s = supplyCurrent.MaxCurrent1s
               }
            };
         }

         return null;
      }
   }
}
