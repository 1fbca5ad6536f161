/*
 * Launches the external projector executable with command-line arguments for project creation or
 * catalog export, and wraps each started process in a ProjectorProcess. The executable path comes
 * from the constructor or, when that is null or empty, from the default search paths. Each quoted
 * value passes through EscapeArgument, and each start redirects standard error so that
 * ProjectorProcess can read failures.
 */
namespace Landalia.Projector.Service.Execution
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;

    public class ProjectorStarter : IProjectorStarter
    {
        public enum ExportFormat
        {
            Json,
            Proto
        }

        /// <summary>
        /// Returns this process's console window handle, zero when it has none; CreateStartInfo
        /// uses it to decide whether the child gets a window.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        public ProjectorStarter()
            : this(null)
        {
        }

        public ProjectorStarter(string pathToProjectorExe)
        {
            this.PathToProjectorExe = string.IsNullOrEmpty(pathToProjectorExe) ? GetDefaultProjectorPath() : pathToProjectorExe;
        }

        public IProjectorProcess StartCreateProject(string inputModelPath, string projectPath, string exportDirectory, string exportFilter)
        {
            // The quotes around each value are added here; EscapeArgument only escapes the
            // characters inside them.
            ProcessStartInfo processStartInfo = this.CreateStartInfo(
                $"-cp -input=\"{EscapeArgument(inputModelPath)}\" -projectPath=\"{EscapeArgument(projectPath)}\" -exportDirectory=\"{EscapeArgument(exportDirectory)}\" -exportFilter=\"{EscapeArgument(exportFilter)}\"");

            return new ProjectorProcess(Process.Start(processStartInfo));
        }

        public IProjectorProcess StartCreateProject(string inputModelPath, string projectPath)
        {
            string arguments = $"-cp -input=\"{EscapeArgument(inputModelPath)}\" -projectPath=\"{EscapeArgument(projectPath)}\"";
            return new ProjectorProcess(Process.Start(this.CreateStartInfo(arguments)));
        }

        public IProjectorProcess StartCreateProject(string inputModelPath, string exportDirectory, string exportFilter)
        {
            ProcessStartInfo processStartInfo = this.CreateStartInfo(
                $"-cp -input=\"{EscapeArgument(inputModelPath)}\" -exportDirectory=\"{EscapeArgument(exportDirectory)}\" -exportFilter=\"{EscapeArgument(exportFilter)}\"");

            return new ProjectorProcess(Process.Start(processStartInfo));
        }

        public IProjectorProcess StartExportCatalog(string exportType, string catalogFile)
        {
            return this.StartExportCatalog(exportType, catalogFile, "JSON");
        }

        public static string[] DefaultSearchPaths
        {
            get
            {
                return new[]
                {
                    @".\Projector\Projector.exe",
                    @".\Projector.exe",
                    @"..\Projector.exe",
                    @"C:\Program Files (x86)\LANDALIA\WorkVisual 6.0\Projector.exe",
                    @"C:\Program Files (x86)\LANDALIA\WorkVisual 5.0\Projector.exe"
                };
            }
        }

        public string PathToProjectorExe { get; }

        public IProjectorProcess StartExportCatalog(string exportType, string catalogFile, string format)
        {
            // The format is upper-cased but neither quoted nor escaped; a null format throws
            // NullReferenceException before any process starts.
            string arguments = $"-ExportCatalog -Type=\"{EscapeArgument(exportType)}\" -File=\"{EscapeArgument(catalogFile)}\" -Format={format.ToUpper()}";

            return new ProjectorProcess(Process.Start(this.CreateStartInfo(arguments)));
        }

        /// <summary>
        /// Returns the first search path that exists, resolved against the assembly directory. If
        /// none exists it still returns the first resolved candidate, so a later Process.Start
        /// fails on that path.
        /// </summary>
        private static string GetDefaultProjectorPath()
        {
            foreach (var projectorPath in DefaultSearchPaths)
            {
                string path = ProjectorServiceExtensions.GetPath(ProjectorServiceExtensions.AssemblyDirectory, projectorPath);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            return DefaultSearchPaths.Select(p => ProjectorServiceExtensions.GetPath(ProjectorServiceExtensions.AssemblyDirectory, p)).First();
        }

        /// <summary>
        /// Follows the Windows rule that backslashes are literal except before a quote. A run of n
        /// backslashes before a quote becomes 2n+1, and a run at the end becomes 2n, so the
        /// caller's closing quote stays a delimiter. For example, a\"b gives a\\\"b, and C:\dir\
        /// gives C:\dir\\. Null or empty values come back unchanged, which leaves just "" in the
        /// command line.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var builder = new StringBuilder(value.Length);
            int backslashes = 0;
            foreach (char character in value)
            {
                if (character == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (character == '"')
                {
                    builder.Append('\\', (backslashes * 2) + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }

                builder.Append(character);
                backslashes = 0;
            }

            builder.Append('\\', backslashes * 2);
            return builder.ToString();
        }

        private ProcessStartInfo CreateStartInfo(string arguments)
        {
            // Redirecting standard error requires UseShellExecute false. CreateNoWindow is true
            // only when this process has no console; with one, the child shares it.
            return new ProcessStartInfo(this.PathToProjectorExe, arguments)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                CreateNoWindow = GetConsoleWindow() == IntPtr.Zero
            };
        }
    }
}
