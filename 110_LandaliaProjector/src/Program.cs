/*
 * Starts the projector console tool. It registers the NLog and trace loggers, applies the logging
 * switches, prepares a config file and clears catalog copies in the VirtualStore. It then hands
 * the arguments to the console application framework for command parsing and execution.
 */
using System;
using System.IO;
using System.Reflection;
using ConsoLovers.ConsoleToolkit.Core;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;
using Landalia.Logging.NLog;
using Landalia.Logging.Trace;
using BelneVel.CoreUtil.IO;

namespace Landalia.Projector
{
    internal static class Program
    {
        private static readonly ILogger Logger = LoggerFactory.Default.GetLogger(typeof(Program));

        [STAThread]
        internal static void Main(string[] args)
        {
            LoggerFactory.Default
                .AddNLog()
                .AddTraceLogger();

            // Logging is set up first so that messages from the following steps already reach the
            // configured targets.
            SetupLogging(args);

            EnsureDependencies();

            EnsureNoVirtualStoreCatalogs();

            ConsoleApplicationManager
                .For<ProjectorApplication>()
                .Run(args);
        }

        private static void EnsureNoVirtualStoreCatalogs()
        {
            var projectorDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (projectorDir is null)
            {
                Logger.Error("Cannot detect running directory.");
                return;
            }

            // The deleted path is LocalApplicationData\VirtualStore plus the catalog path without
            // its root, so C:\Tools\Catalogs maps to ...\VirtualStore\Tools\Catalogs, which is
            // removed recursively.
            var catalogDir = Path.Combine(projectorDir, "Catalogs");
            // As the Catalogs folder can be located within VirtualStore, we need to delete that folder as well.
            DirectoryExtended.DeleteFailSafe(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VirtualStore", catalogDir.Substring(Path.GetPathRoot (catalogDir).Length)), true);
        }

        /// <summary>
        /// Maps only the logging switches, ahead of the full command parse; the same switches are
        /// accepted again later because ProjectorArguments derives from LoggingArguments.
        /// </summary>
        private static void SetupLogging(string[] args)
        {
            var parser = new CommandLineEngine();
            LoggingArguments arguments = parser.Map<LoggingArguments>(args);

            LogfileManager.AddLogfileTarget(arguments.LogFile, arguments.LogLevel);
        }

        /// <summary>
        /// Copies the sibling executable's XmlGeneration config next to this assembly under its own
        /// name. This happens only when the target is missing and the source exists, so an existing
        /// copy is never overwritten.
        /// </summary>
        private static void EnsureDependencies()
        {
            var executingAssemblyPath = Assembly.GetExecutingAssembly().Location;
            var targetFile = executingAssemblyPath + ".XmlGeneration.Common.config";

            var projectorDir = Path.GetDirectoryName(executingAssemblyPath);
            if (!(projectorDir is null) && !File.Exists(targetFile))
            {
                var wbConfig = Path.Combine(projectorDir, "WorkVisual.exe.XmlGeneration.Common.config");
                if (File.Exists(wbConfig))
                    File.Copy(wbConfig, targetFile);
            }
        }
    }
}
