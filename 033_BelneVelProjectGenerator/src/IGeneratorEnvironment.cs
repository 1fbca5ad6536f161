using System;
using System.Collections.Generic;

using Syritia.Components;
using Syritia.ObjectStore;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Environment / Settings for this Generator
    /// </summary>
    public interface IGeneratorEnvironment
    {
        /// <summary>
        /// Controls whether the robot is added as a catalog element; implementations may read this
        /// from the build configuration.
        /// </summary>
        bool AddRobotAsCatalogelement { get; }

        /// <summary>
        ///     Alternative catalog path
        /// </summary>
        IList<string> AlternativeCatalogPaths { get; }

        /// <summary>
        ///     Atd csv path for the TSD
        /// </summary>
        IList<string> AtdCsvPaths { get; }

        /// <summary>
        ///     Bsi csv path which are used for the kinematic MaDa's
        /// </summary>
        IList<string> BsiCsvPaths { get; }

        /// <summary>
        ///     Bsi csv path which are used for the drive MaDa's
        /// </summary>
        IList<string> BsiCabinetCsvPaths { get; }

        /// <summary>
        ///     Bsi csv path which are used for the KRob MaDa's
        /// </summary>
        IList<string> BsiKRobCsvPaths { get; }

        /// <summary>
        ///     Path for the object store catalog.
        /// </summary>
        string CatalogPath { get; }

        /// <summary>
        /// The used component framework
        /// </summary>
        ISyritiaComponentFramework ComponentFramework { get; }

        /// <summary>
        /// The controller version as a string, separate from FirmwareVersion, which is a
        /// Contracts.Version.
        /// </summary>
        string ControllerVersion { get; }

        /// <summary>
        /// Buildconfiguration contains a deploy (start) command
        /// and with its flag the prioject generator shall call this command at the end of the build
        /// </summary>
        bool DeployProjectCommand { get; }

        /// <summary>
        /// Buildconfiguration contains a export project files command
        /// and with its flag the prioject generator shall call this command at the end of the build
        /// </summary>
        bool ExportFilesFromProjectCommand { get; }

        /// <summary>
        ///     External file path to MaDa's
        /// </summary>
        string ExtFilePath { get; }

        /// <summary>
        ///     Firmware Version of device
        /// </summary>
        Contracts.Version FirmwareVersion { get; set; }

        /// <summary>
        ///     Defines if a forced catalog scan should be performed
        /// </summary>
        bool ForceCatalogScan { get; }

        /// <summary>
        ///     Defines if a forced save should be performed to write SP info directly into sp-file
        /// </summary>
        bool ForceSave { get; }

        /// <summary>
        /// Buildconfiguration contains a generate project command
        /// and with its flag the prioject generator shall call this command at the end of the build
        /// </summary>
        bool GenerateProjectCommand { get; }

        /// <summary>
        ///     The Path of the BelneVel setup
        /// </summary>
        string KRCSetup { get; }

        /// <summary>
        ///     The path of the KSS directory
        /// </summary>
        string KSSRoot { get; }

        /// <summary>
        /// The directory of the logs of the generator
        /// </summary>
        string LogPath { get; }

        /// <summary>
        ///     Path for all mada files
        /// </summary>
        string MadaPath { get; }

        /// <summary>
        ///     The full mapping path which includes all sub-paths.
        /// </summary>
        string MappingPath { get; }

        /// <summary>
        ///     The full mapping path which includes all sub-paths for io connections.
        /// </summary>
        string IoConnectionsPath { get; }

        /// <summary>
        /// Defines if a missing mapping contains an exception
        /// </summary>
        bool MissingMappingAsError { get; }

        /// <summary>
        ///     Path for the output directory which contains all result files.
        /// </summary>
        string OutputPath { get; }

        /// <summary>
        ///     Path for the project name
        /// </summary>
        string ProjectPath { get; }

        /// <summary>
        ///     Root path of the installation
        /// </summary>
        string RootPath { get; }

        /// <summary>
        ///     Suppress code generation
        /// </summary>
        bool SuppressCodeGeneration { get; }

        /// <summary>
        ///     Suppress file Export
        /// </summary>
        bool SuppressFileExport { get; }

        /// <summary>
        ///     Suppress KAO
        /// </summary>
        bool SuppressSafetyConfig { get; }

        /// <summary>
        /// Defines whether verify needs to be done at the end of the generator
        /// </summary>
        bool SuppressVerify { get; }

        /// <summary>
        ///     IP address of the robot
        /// </summary>
        string TargetIP { get; }

        /// <summary>
        /// Define if the use KssPath must be used. Then the build location of object store is used.
        /// </summary>
        bool UseKssPath { get; }

        /// <summary>
        ///     Ensure the project file exist.
        /// </summary>
        /// <param name="objectStoreManager">The ObjectStoreManager is used to generated the project file if the is missing. </param>
        void EnsureProjectFile(IObjectStoreManager objectStoreManager);

        /// <summary>
        ///     Get additional settings / parameter for the generator.
        ///     Different target platforms may override variables
        /// </summary>
        /// <param name="name">The name of the variable</param>
        /// <returns>Value if the variable is specified; otherwise null</returns>
        string GetParameter(string name);

        /// <summary>
        ///     Set specified value to passed key
        /// </summary>
        /// <param name="key">where should the value be stored</param>
        /// <param name="value">value do be stored under the given key</param>
        void SetParameter(string key, string value);
    }
}
