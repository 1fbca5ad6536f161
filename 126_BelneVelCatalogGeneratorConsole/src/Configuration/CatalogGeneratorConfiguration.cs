using System.Collections.Generic;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.MadaConfiguration.CatalogGeneration;

namespace BelneVel.CatalogGeneratorConsole.Configuration
{
    /// <summary>
    ///     The catalog generator configuration.
    /// </summary>
    public class CatalogGeneratorConfiguration
    {
        /// <summary>
        /// Fixed to true in the constructor, so every parameter name below is stored in lower case
        /// and command-line names must be compared in lower case too.
        /// </summary>
        private readonly bool ignoreCase;

        /// <summary>
        ///     The krc 4 directory.
        /// </summary>
        private string krc4Directory = "KRC4";

        /// <summary>
        ///     Initializes a new instance of the <see cref="CatalogGeneratorConfiguration" /> class.
        /// </summary>
        public CatalogGeneratorConfiguration()
        {
            ignoreCase = true;
            
            // Help and Version map to ActionType.None, so they select no build action and have no
            // entry in the parameter dictionary.
            CommandLineDictionary = new Dictionary<CommandLineFunctions, ActionType>
                                    {
                                        { CommandLineFunctions.Create, ActionType.Create },
                                        { CommandLineFunctions.Update, ActionType.Update },
                                        { CommandLineFunctions.Help, ActionType.None },
                                        { CommandLineFunctions.Version, ActionType.None }
                                    };

            // Names beginning with "@" or "-" are kept with that prefix, only lowercased; for
            // example "@DriveCatalogPath" becomes "@drivecatalogpath".
            var parameters = new Dictionary<ActionType, string[]>();
            // Create alone accepts drive catalog path, profile, "-o", robots root path and
            // external kinematics root path.
            var createParameters = new[]
                                   {
                                       GetParameterName("CatalogPath"),
                                       GetParameterName("CatalogVersion"),
                                       GetParameterName("@DriveCatalogPath"),
                                       GetParameterName("@Vendor"),
                                       GetParameterName("@CatalogType"),
                                       GetParameterName("@KrcType"),
                                       GetParameterName("KrcVersion"),
                                       GetParameterName("@Profile"),
                                       GetParameterName("@MadaRootPath"),
                                       GetParameterName("@MotorFilesPath"),
                                       GetParameterName("@ServoFilesPath"),
                                       GetParameterName("@SupplyFilesPath"),
                                       GetParameterName("@PimPath"),
                                       GetParameterName("-o"),
                                       GetParameterName("-au"),
                                       GetParameterName("-w"),
                                       GetParameterName("-wb"),
                                       GetParameterName("-wa"),
                                       GetParameterName("-we"),
                                       GetParameterName("-pinned"),
                                       GetParameterName("-convert2Zip"),
                                       GetParameterName("@RobotsRootPath"),
                                       GetParameterName("@ExternalKinematicsRootPath"),
                                       GetParameterName("FirmwareVersion"),
                                       GetParameterName("FirmwareType"),
                                       GetParameterName("ControllerGeneration")
                                   };
            // Adding a second list for the same action type would throw, since Dictionary.Add
            // rejects duplicate keys.
            parameters.Add(ActionType.Create, createParameters);
            // Update alone accepts the existing catalog path and "-sb"; any parameter not in this
            // list is not accepted for the update action.
            var updateParameters = new[]
                                   {
                                       GetParameterName("CatalogPath"),
                                       GetParameterName("CatalogVersion"),
                                       GetParameterName("@CatalogType"),
                                       GetParameterName("@Vendor"),
                                       GetParameterName("@ExistingCatalogPath"),
                                       GetParameterName("@KrcType"),
                                       GetParameterName("KrcVersion"),
                                       GetParameterName("@MadaRootPath"),
                                       GetParameterName("@MotorFilesPath"),
                                       GetParameterName("@ServoFilesPath"),
                                       GetParameterName("@SupplyFilesPath"),
                                       GetParameterName("@PimPath"),
                                       GetParameterName("-sb"),
                                       GetParameterName("-au"),
                                       GetParameterName("-w"),
                                       GetParameterName("-wb"),
                                       GetParameterName("-wa"),
                                       GetParameterName("-we"),
                                       GetParameterName("-pinned"),
                                       GetParameterName("-convert2Zip"),
                                       GetParameterName("FirmwareVersion"),
                                       GetParameterName("FirmwareType"),
                                       GetParameterName("ControllerGeneration")
                                   };
            parameters.Add(ActionType.Update, updateParameters);
            CommandParameterDictionary = parameters;
            // All interactive waits default to off so the tool runs unattended unless options turn
            // them on.
            WaitForKeyAtTheBeginning = false;
            WaitForKeyOnEachError = false;
            WaitForKeyAfterRun = false;
            WaitForKeyOnErrorsAfterRun = false;
            Pinned = false;
        }

        /// <summary>
        ///     Gets or sets the action type.
        /// </summary>
        /// <value>
        ///     The action type.
        /// </value>
        public ActionType ActionType { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether allow ignore unknown kinematics.
        /// </summary>
        public bool AllowUnknownKinematics { get; set; }

        /// <summary>
        ///     Gets or sets the catalog path.
        /// </summary>
        public string CatalogPath { get; set; }

        /// <summary>
        ///     Gets or sets the type of the catalog.
        /// </summary>
        /// <value>
        ///     The type of the catalog.
        /// </value>
        public CatalogType CatalogType { get; set; }

        /// <summary>
        ///     Gets or sets the catalog version.
        /// </summary>
        public string CatalogVersion { get; set; }

        /// <summary>
        ///     Gets or sets a dictionary containing options from the command line.
        /// </summary>
        /// <value>
        ///     The command line dictionary.
        /// </value>
        public IDictionary<CommandLineFunctions, ActionType> CommandLineDictionary { get; private set; }

        /// <summary>
        ///     Gets or sets the dictionary containing the required parameters for all actions.
        /// </summary>
        /// <value>
        ///     The command parameter dictionary.
        /// </value>
        public IDictionary<ActionType, string[]> CommandParameterDictionary { get; private set; }

        /// <summary>
        ///     Gets or sets the controller generation
        /// </summary>
        public ControllerGenerationType ControllerGeneration { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [convert2 zip].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [convert2 zip]; otherwise, <c>false</c>.
        /// </value>
        public bool Convert2Zip { get; set; }

        /// <summary>
        ///     Gets or sets the drive catalog path.
        /// </summary>
        /// <value>
        ///     The drive catalog path.
        /// </value>
        public string DriveCatalogPath { get; set; }

        /// <summary>
        ///     Gets or sets the existing catalog path.
        /// </summary>
        /// <value>
        ///     The existing catalog path.
        /// </value>
        public string ExistingCatalogPath { get; set; }

        /// <summary>
        /// Gets or sets the external kinematics root path.
        /// </summary>
        /// <value>
        /// The external kinematics root path.
        /// </value>
        public string ExternalKinematicsRootPath { get; set; }

        /// <summary>
        ///     Gets or sets the type of the firmware
        /// </summary>
        public ControllerFirmwareType FirmwareType { get; set; }

        /// <summary>
        ///     Gets or sets the firmwareVersion.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        ///     Gets or sets the KRC 4 directory.
        /// </summary>
        /// <value>
        ///     The KRC 4 directory.
        /// </value>
        public string Krc4Directory
        {
            // Defaults to "KRC4" until a caller assigns a different value.
            get
            {
                return krc4Directory;
            }

            set
            {
                krc4Directory = value;
            }
        }

        /// <summary>
        ///     Gets or sets the type of the KRC.
        /// </summary>
        public string KrcType { get; set; }

        /// <summary>
        ///     Gets or sets the KRC version.
        /// </summary>
        public string KrcVersion { get; set; }

        /// <summary>
        ///     Gets or sets the mada root path.
        /// </summary>
        /// <value>
        ///     The mada root path.
        /// </value>
        public string MadaRootPath { get; set; }

        /// <summary>
        ///     Gets or sets the motor files path.
        /// </summary>
        /// <value>
        ///     The motor files path.
        /// </value>
        public string MotorFilesPath { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether override existing catalog.
        /// </summary>
        /// <value>
        ///     <c>true</c> if override existing; otherwise, <c>false</c>.
        /// </value>
        public bool OverrideExisting { get; set; }

        /// <summary>
        ///     Gets or sets the PIM path.
        /// </summary>
        /// <value>
        ///     The PIM path.
        /// </value>
        public string PimPath { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [pinned].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [pinned]; otherwise, <c>false</c>.
        /// </value>
        public bool Pinned { get; set; }

        /// <summary>
        ///     Gets or sets the profile which contains a list of defined options.
        /// </summary>
        /// <value>
        ///     The profile.
        /// </value>
        public string Profile { get; set; }

        /// <summary>
        /// Gets or sets the robots root path.
        /// </summary>
        public string RobotsRootPath { get; set; }

        /// <summary>
        ///     Gets or sets the servo files path.
        /// </summary>
        /// <value>
        ///     The servo files path.
        /// </value>
        public string ServoFilesPath { get; set; }

        /// <summary>
        ///     Gets or sets the supply files path.
        /// </summary>
        public string SupplyFilesPath { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether suppress backup of existing catalog.
        /// </summary>
        public bool SuppressBackupOfExistingCatalog { get; set; }

        /// <summary>
        ///     Gets or sets the vendor.
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to wait for key after run.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [wait for key after run]; otherwise, <c>false</c>.
        /// </value>
        public bool WaitForKeyAfterRun { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to wait for key at the beginning.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [wait for key at the beginning]; otherwise, <c>false</c>.
        /// </value>
        public bool WaitForKeyAtTheBeginning { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [wait for key on each error].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [wait for key on each error]; otherwise, <c>false</c>.
        /// </value>
        public bool WaitForKeyOnEachError { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether [wait for key on errors after run].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [wait for key on errors after run]; otherwise, <c>false</c>.
        /// </value>
        public bool WaitForKeyOnErrorsAfterRun { get; set; }

        /// <summary>
        ///     Gets the name of the parameter.
        /// </summary>
        /// <param name="name">
        ///     The name.
        /// </param>
        /// <returns>
        ///     The parameter name.
        /// </returns>
        private string GetParameterName(string name)
        {
            if (ignoreCase)
            {
                // ToLower uses the current culture; under a Turkish culture, for example, "I" does
                // not become "i", so parameter names containing "I" would differ.
                return name.ToLower();
            }

            return name;
        }
    }
}
