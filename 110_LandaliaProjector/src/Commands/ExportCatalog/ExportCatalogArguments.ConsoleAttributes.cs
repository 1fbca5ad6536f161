/*
 * Defines the exportCatalog verb. It requires an application version argument, a catalog element
 * type, an application path and an output path, and accepts an optional machine catalog path.
 */
using System;
using System.ComponentModel;
using ConsoLovers.ConsoleToolkit.Console.Attributes;
using Landalia.Projector.Logic.ExportCatalog;

namespace Landalia.Projector.Commands.ExportCatalog
{
    public enum CatalogElementType
    {
        Controllers,
        RobotsAndExtKins,
        Robots,
        ExternalKinematics
    }

    [Verb(Name = "exportCatalog")]
    public class ExportCatalogArguments
    { 
        [Argument("application", OptionFormat.Required)]
        [Description("Name of the application version. Mandatory element")]
        public string ApplicationVersion { get; set; }

        [Option(Resources.CatalogType, OptionFormat.Required)]
        [Description("Type of the catalog. Mandatory element")]
        public CatalogElementType CatalogType { get; set; }

        /// <summary>
        /// This property is bound to the option named applicationPath, not to a name matching the
        /// property.
        /// </summary>
        [Option("applicationPath", OptionFormat.Required)]
        [Description("Path to the installation directory of the selected application." +
                     "e.g. \"C:\\Program Files (x86)\\KUKAR\\WorkVisual 4.0"
                     + " e.g. \"C:\\Program Files (x86)\\KUKAR\\WorkVisual 4.0\"; mandatory element")]
        public string WorkVisualPath { get; set; } = String.Empty;

        [Option("outputPath", OptionFormat.Required)]
        [Description("Path to the location where the catalog should be stored;" +
                     "mandatory element")]
        public string OutputPath { get; set; } = String.Empty;

        /// <summary>
        /// Defaults to an empty string. Per the description, leaving it empty means the
        /// application's default catalog location is used.
        /// </summary>
        [Option("catalogPath")]
        [Description("Path to the \"MachineCatalog\" directory of the selected application. " +
                    "If no catalog path is given, the default catalog path of the application will be used")]
        public string MachinecatalogPath { get; set; } = String.Empty;
    }
}
