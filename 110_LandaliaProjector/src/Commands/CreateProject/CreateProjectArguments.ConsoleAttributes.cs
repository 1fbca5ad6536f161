/*
 * Declares the command-line arguments of the project creation command, one property per option.
 * The console toolkit attributes bind each property to an option name taken mostly from Resources
 * and supply its help text. The application version is the one positional argument and every other
 * value is a named option. Options that are not given keep the property defaults, which are mostly
 * false or an empty string.
 */
using ConsoLovers.ConsoleToolkit.Console.Attributes;

using Landalia.Projector.Logic.CreateProject;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Landalia.Projector.Commands.CreateProject
{
    public sealed class CreateProjectArguments
    {
        [Argument]
        [Description("application version number")]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// This has no initializer, so it stays null when the option is omitted, unlike CellPath
        /// and AmsdPath, which start as an empty string.
        /// </summary>
        [Option('p', Resources.ProjectPath, "projectPath")]
        [Description("path of the project as e.g. \"MyProjekt/MyProjekt.vsproject\"")]
        public string ProjectPath { get; set; }

        [Option('c', Resources.CellPath, "cellPath")]
        [Description("path of the cell relative to the  project as e.g. \"MyConfig.afcell\"")]
        public string CellPath { get; set; } = String.Empty;

        [Option('q', Resources.Quiet)]
        [Description("runs comand without message boxex")]
        public bool Quiet { get; set; }

        [Option(0, Resources.Verbose)]
        [Description("print verbose output")]
        public bool Verbose { get; set; }

        [Option('a', Resources.Advanced)]
        [Description("use a advanced workflow for creating the project file")]
        public bool Advanced { get; set; }
        [Option('m', Resources.MadaCompatibility)]
        [Description("load Mada project version")]
        public bool MadaCompatibility { get; set; }

        [Option(0, Resources.DeactivateWorkspace)]
        [Description("deactivates active workspace before loading the project")]
        public bool DeactivateActiveWorkspace { get; set; }

        /// <summary>
        /// UseAmsdFile is a plain switch; the amsd location itself comes from AmsdPath, which is
        /// relative to the project just like CellPath.
        /// </summary>
        [Option(0, Resources.UseAmsdFile)]
        [Description("Uses the amsd for export instead of the cell")]
        public bool UseAmsdFile { get; set; }

        [Option(0, Resources.AMSDPath)]
        [Description("path of the amsd relative to the project as e.g. \"MyConfig.amsd\"")]
        public string AmsdPath { get; set; } = String.Empty;

        [Option(0, Resources.InactiveCm, nameof(DeactivateCollisionMonitoring))]
        [Description("deactivate the collision monitoring for export of the safety packages")]
        public bool DeactivateCollisionMonitoring { get; set; } = false;

        [Description("Controls the export of the safety packages")]
        [Option(0, Resources.SafetyPackageDelayed, nameof(DelayExportingSafetyPackage))]
        public bool DelayExportingSafetyPackage { get; set; }

        [Option(0, Resources.SafetyPackageDelayedOnly, nameof(OnlyExportSafetyPackageWhenChanged))]
        [Description("When set to true, a safety safety package will be exported only when a modification" +
                     "was made that affect the safety configuration in the cell")]
        public bool OnlyExportSafetyPackageWhenChanged { get; set; }

        /// <summary>
        /// Unlike most options here, this one passes OptionFormat.Custom and Shared = true;
        /// OSActiveShield and OSDataPath follow the same pattern.
        /// </summary>
        [Option(0, OptionFormat.Custom, nameof(DeactivateDiffBetweenSafetyConfigAndPlanning), Shared = true)]
        [Description("deactivate the feature to recognize the modifications between safety config and machine planning")]
        public bool DeactivateDiffBetweenSafetyConfigAndPlanning { get; set; } = false;
  
        [Option(0, Resources.SensorAlarmsActivationEnable, "enableSensorAlarmsForExportingRcs")]
        [Description("Enable sensor alarms for exporting safety package in RCS mode")]
        public bool EnableSensorAlarmsForExportingRcs { get; set; } = false;

        /// <summary>
        /// EmulatedKCB20 is paired with FileNameLANDALIA_Sim1920 below. That file name belongs to
        /// the simulated board and, per its description, must be inside the project.
        /// </summary>
        [Option(0, Resources.LANDALIA_Sim1920_BOARD, "LANDALIA_Sim1920_Board")]
        [Description("Simulate the safety board - KCB2_0 expansion board with S-Processor OS")]
        public bool EmulatedKCB20 { get; set; } = false;

        [Option(0, Resources.EMULATION_KCB2_FILE, "simKCBFileName")]
        [Description("Filename for the LANDALIA_Sim1920_BOARD. This file has to be in the project")]
        public string FileNameLANDALIA_Sim1920 { get; set; } = String.Empty;

        /// <summary>
        /// Like the other path options, this defaults to an empty string rather than null when the
        /// option is absent.
        /// </summary>
        [Option(0, Resources.SafetyPackageDirectory, "safetyDir")]
        [Description("This feature copies safetyPackages from e.g. a network drive to the " + "tmp safety directory")]
        public string SafetyPackageDirectory { get; set; } = String.Empty;

        [Option(0, OptionFormat.Custom, Resources.OSActiveshield, nameof(OSActiveShield), Shared = true)]
        [Description("Export OS\\s, but do not flash them over the bus")]
        public bool OSActiveShield { get; set; } = false;

        [Option(0, OptionFormat.Custom, Resources.OsData, nameof(OSDataPath), Shared = true)]
        [Description("Show the path to the temporary folder of export OS " +
                     "After OSActiveShield is activated initially")]
        public string OSDataPath { get; set; } = String.Empty;

        [Option(0, Resources.ActivateWorkspace)]
        [Description("Activate SmartCenter workspace")]
        public bool ActivateWorkspace { get; set; }

        /// <summary>
        /// The default is ExportFilters.Default, the zero value of the flags enum; setting Rcs adds
        /// the RCS simulation configurations.
        /// </summary>
        [Option(0, Resources.SafetyConfigOptions)]
        [Description("Sets what projects are included when creating rcs-packages")]
        public ExportFilters ExportFilters { get; set; } = ExportFilters.Default;

        /// <summary>
        /// When the option is omitted, this falls back to OperatorSafetyDefault from the model
        /// enum.
        /// </summary>
        [Option(0, Resources.CombinedMode)]
        [Description("Export packages of cells and safety configurations with the"
        + @"specified ""CombinedMode""")]
        public Landalia.Projector.Model.CombinedModeEnum CombinedMode { get; set; } =
            Landalia.Projector.Model.CombinedModeEnum.OperatorSafetyDefault;
    }
}
