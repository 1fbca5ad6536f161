/*
 * Produces supply servo files and adds them to the file model with a manifest aimed at
 * Config:\User\Common\Servofile\. The public overload builds a file directly from the given supply
 * values and parameter list. The internal overload for a machine and supply derives a supply name
 * and a servo file name, then tries several sources in order: the machine's original catalog, the
 * "Robots" catalog, the "RobotsInternal" catalog, the machine's external file repository under
 * Mada\Model\SupplyServo, and finally parameters from MadaServices. The first non-null result is
 * used, and each lookup but the last also tries an alternative name. A MadaConfigException is
 * thrown after logging when every source fails.
 */
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Database;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;
using Landalia.MachineConfig.Model;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Landalia.MachineConfig.Catalogs.Supply;

    public class SupplyServoFileGenerator : MadaFileGenerator
    {
        /// <summary>
        /// Ends in a backslash so Path.Combine appends the servo file name directly.
        /// </summary>
        private const string TargetDirectory = @"Config:\User\Common\Servofile\";

        public SupplyServoFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext)
            : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
        {
        }

        /// <summary>
        /// Each SupplyServoParameter becomes a ServoParameterElement, added in list order; the
        /// returned name comes from the built file itself.
        /// </summary>
        public virtual string GenerateMadaFile(string supplyType, int supplyVoltage, int ballastResistorPowerPack,
                                       string clockingVoltage, IList<SupplyServoParameter> supplyServoParameters)
        {
            SupplyServoFile supplyServoData = new SupplyServoFile(this.GetVersion(), TargetDirectory, supplyType, supplyVoltage, ballastResistorPowerPack, clockingVoltage);
            string supplyServoFile = supplyServoData.GetServoFileName();
            supplyServoData.Manifest = new ExternalFileManifest { ElementType = "Config", ActionParameter = Path.Combine(TargetDirectory, supplyServoFile), AdditionType = ExternalFileAdditionType.System };
            foreach (SupplyServoParameter supplyServoParameter in supplyServoParameters)
            {
                ServoParameterElement servoParameterElement = new ServoParameterElement(supplyServoParameter.Index, supplyServoParameter. Relative,
                                                 supplyServoParameter.SubIndex, supplyServoParameter.Type,
                                                 supplyServoParameter.Value);
                supplyServoData.Parameter.Add(servoParameterElement);
            }

            this.MadaFileModel.AddFile(supplyServoData);
            return supplyServoFile;
        }

        internal static SupplyServoFile GetFromCatalog(IKinematicMachine machine, Version firmwareVersion, params string[] servoNames)
        {
            // Uses the catalog the machine originally came from.
            return GetFromCatalog(machine, machine.GetOriginalCatalogName(), firmwareVersion, servoNames);
        }

        internal static SupplyServoFile GetFromCatalog(IKinematicMachine machine, string catalogName, Version firmwareVersion, params string[] servoNames)
        {
            ISupplyCatalog supplyCatalog = machine.GetSupplyCatalog(catalogName);
            foreach (string servoName in servoNames)
            {
                // ToString(3) needs a version with at least a build part, e.g. 9.2.5 gives
                // "9.2.5"; a null catalog yields no variant.
                SupplyVariant supplyVariant = supplyCatalog?.GetSupplyVariant(servoName, firmwareVersion.ToString(3));
                // Names are tried in argument order, and the first variant found wins.
                if (supplyCatalog != null && supplyVariant != null)
                {
                    // The stored servo data is decoded as UTF-8 text before parsing.
                    return SupplyServoFile.Read(supplyVariant.ServoData.ToStringUtf8(), firmwareVersion, supplyVariant.ServoDataName);
                }
            }

            return null;
        }

        internal static SupplyServoFile GetFromMachine(IDomainObject machine, Version firmwareVersion, params string[] servoNames)
        {
            // Machines without a root are not searched and yield null.
            if (machine.Root() != null)
            {
                var editableArchive = BelneVel.AtomsServices.Commands.ExternalFilesUtilities.GetExternalFilesRepository(machine);
                foreach (var servoName in servoNames)
                {
                    var completeServoFileName = Path.Combine(@"Mada\Model\SupplyServo", servoName);
                    if (editableArchive != null && editableArchive.FileExists(completeServoFileName))
                    {
                        return SupplyServoFile.Read(
                            editableArchive.GetFile(completeServoFileName).OpenRead(),
                            firmwareVersion,
                            servoName);
                    }
                }
            }

            return null;
        }

        internal string GenerateMadaFile(IKinematicMachine machine, IControllerComponent supply, int ballastResistorPowerPack, int voltage, string clockingVoltage)
        {
            string type = MadaServices.GetSupplyType(supply);
            string supplyName = SupplyFile.GetSupplyNameForOutput(type, voltage, ballastResistorPowerPack, clockingVoltage);
            // servoFileName is used for the user-file lookup and the log text, while supplyName
            // keys the catalog lookups and the exception.
            string servoFileName = SupplyServoFile.GetServoFileNameForOutput(type, voltage, ballastResistorPowerPack, clockingVoltage);

            // Check the machine's original catalog
            SupplyServoFile supplyServo = GetFromCatalog(machine, VersionToGenerateFor,
                  supplyName, SupplyFileGenerator.GetAlternativeSupplyName(supplyName))
                // Check "Robots" catalog
                ?? GetFromCatalog(machine, "Robots", VersionToGenerateFor,
                  supplyName, SupplyFileGenerator.GetAlternativeSupplyName(supplyName))
                // Check other internal catalogs
                ?? GetFromCatalog(machine, "RobotsInternal", VersionToGenerateFor,
                    supplyName, SupplyFileGenerator.GetAlternativeSupplyName(supplyName))
                // Check for user defined supplyservo file
                 ?? GetFromMachine(machine, VersionToGenerateFor,
                 servoFileName, SupplyFileGenerator.GetAlternativeSupplyName(servoFileName))
                // Check for builtin servo file
                 ?? GetFromDefaultFileProvider(supply, ballastResistorPowerPack, voltage, clockingVoltage, type);

            // Reached only when all five sources returned null.
            if (supplyServo == null)
            {
                DebugLogger.WriteError(
                    "CodeGeneration",
                    "Could not generate SupplyServo file with the name " + servoFileName + " (Supply " +
                    "ID = " + supplyName + ").",
                    0);

                string exceptionText = string.Format(Properties.Resources.SupplyDataNotAvailable, supplyName);
                throw new MadaConfigException(
                    ExceptionSource.Programming,
                    exceptionText,
                    "SupplyDataNotAvailable",
                    supplyName);
            }

            // Whatever the source, the file is restamped with this generator's version, and its
            // manifest uses the file name the source produced.
            supplyServo.Version = this.GetVersion();
            supplyServo.Manifest = new ExternalFileManifest { ElementType = "Config", ActionParameter = Path.Combine(TargetDirectory, supplyServo.FileName), AdditionType = ExternalFileAdditionType.System };
            this.MadaFileModel.AddFile(supplyServo);
            return supplyServo.FileName;
        }

        internal SupplyServoFile GetFromDefaultFileProvider(IControllerComponent supply, int ballastResistor, int voltage, string clockingVoltage, string type)
        {
            IList<SupplyServoParameter> parameters = MadaServices.GetSupplyServoParameters(supply, ballastResistor, voltage, clockingVoltage);
            // A null or empty parameter list returns null, which makes the caller throw.
            if (parameters != null && parameters.Any())
            {
                // KrcVersion and FileName are set explicitly, so this fallback file matches the
                // name format used for the user-file lookup.
                SupplyServoFile supplyServo = new SupplyServoFile(this.GetVersion(), TargetDirectory, type, voltage, ballastResistor, clockingVoltage) { KrcVersion = VersionToGenerateFor, FileName = SupplyServoFile.GetServoFileNameForOutput(type, voltage, ballastResistor, clockingVoltage) };
                foreach (SupplyServoParameter parameter in parameters)
                {
                    ServoParameterElement element = new ServoParameterElement(parameter.Index, parameter.Relative, parameter.SubIndex, parameter.Type, parameter.Value);
                    supplyServo.Parameter.Add(element);
                }

                return supplyServo;
            }


            return null;
        }
    }
}
