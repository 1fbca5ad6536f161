/*
 * Opens a file either in a configured external tool or through the shell's file association. The
 * project-tree variants first copy the file's archive content into a new temp folder and open that
 * copy. Failures to start are logged, not thrown. Nothing waits for the process or removes the
 * temp copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.MergeTools.DataContracts;
using Syritia.ObjectStore;

namespace BelneVel.Diff.MergeTools.Execution
{
    /// <summary>
    /// Opens a file with a configured external tool or with the program the system associates with it.
    /// </summary>
    public class OpenWithExecutor : ExecutorBase
    {
        public void StartDefaultProcess(string filePath)
        {
            // UseShellExecute lets the system pick the program associated with the file.
            Run(new ProcessStartInfo(filePath) { UseShellExecute = true });
        }

        public void StartToolProcess(ExternalTool tool, FileInfo file)
        {
            // If the tool's arguments are invalid, the call does nothing and reports nothing.
            if (ExternalToolHelper.AreArgumentsValid(tool))
            {
                Run(new ProcessStartInfo(Environment.ExpandEnvironmentVariables(tool.Command), BuildArguments(tool, file.FullName)));
            }
        }

        public void StartDefaultProcessFromProjectTree(IExternalFile file, IProjectMonitoring projectMonitoring, IObjectStore objectStore)
        {
            StartDefaultProcess(CopyToTemp(file));
        }

        public void StartProcessFromProjectTree(ExternalTool tool, IExternalFile file, IProjectMonitoring projectMonitoring, IObjectStore objectStore)
        {
            StartToolProcess(tool, new FileInfo(CopyToTemp(file)));
        }

        private static string CopyToTemp(IExternalFile file)
        {
            var archiveFile = ExternalFilesUtilities.GetArchiveFile(file);
            var tempPath = Path.Combine(ExternalToolHelper.CreateTempDirectory(), archiveFile.Name);
            ExternalToolHelper.CopyArchiveFile(tempPath, archiveFile);
            return tempPath;
        }

        private static string BuildArguments(ExternalTool tool, string filePath)
        {
            var quoted = "\"" + filePath + "\"";
            // With no Arguments, the quoted path is the whole command line. Otherwise only
            // placeholder1 is replaced, so an Arguments string without it never receives the path.
            return string.IsNullOrEmpty(tool.Arguments) ? quoted : tool.Arguments.Replace(ExternalToolHelper.argumentPlaceholder1, quoted);
        }

        private static void Run(ProcessStartInfo startInfo)
        {
            try
            {
                Process.Start(startInfo);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }
    }
}
