using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace Landalia.Projector.Commands.ExportCatalog
{
    /// <summary>
    /// An empty FilePath skips the path check in ExportCatalogElements.
    /// </summary>
    public class ExportCatalogArguments
    {
        /// <summary>
        ///     Path to export file location, if specified.
        /// </summary>
        [Argument("file", "f")]
        [HelpText("Defines the file path of the output file.")]
        public string FilePath { get; set; }

        /// <summary>
        ///     Defines what to be exported. Possible values are 'Controllers', 'Robots', 'ExternalKinematics' or 'RobotsAndExtKins'.
        /// </summary>
        [Argument("type", "t")]
        [HelpText(@"Defines what to be exported. Possible values are 'Controllers', 'Robots', 'ExternalKinematics' or 'RobotsAndExtKins'.")]
        public CatalogElementType Type { get; set; }

        /// <summary>
        ///     Defines the format of the output file. Possible values are JSON (default) and PROTO.
        /// </summary>
        [Argument("format")]
        [HelpText(@"Defines the format of the output file. Possible values are JSON (default) and PROTO.")]
        public FileFormat Format { get; set; }
    }
}
