/*
 * A fallback tool that opens a file with the program the operating system associates with it, by
 * passing the file path straight to the shell.
 */
using Syritia.UIFramework;
using BelneVel.CoreUtil.Logging;
using System.Diagnostics;

namespace BelneVel.RuntimeTools.ExternalTools
{
    public class DefaultTool : ExternalFileTool
    {
        public DefaultTool() : base("DeafaulTool")
        {
            OriginalName = "DefaultTool";
            DisplayName = "Default tool...";
            CommandlineParametersOpen = "Dummy so that can open becomes true";
        }

        public override bool CanOpen
        {
            get { return true; } 
            // Assignments are ignored, so CanOpen stays true and Open never returns early for this
            // tool.
            set {}
        }

        public override bool IsAvailable
        {
            get
            {
                return true;
            }
        }

        protected override Process InitProcess(params object[] parameters)
        {
            Process process = new Process();
            // parameters[0] is the file path itself; with UseShellExecute the shell picks the
            // program, so ToolPath and the open template are not used.
            process.StartInfo = new ProcessStartInfo(parameters[0].ToString());
            process.StartInfo.UseShellExecute = true;
            OutputWindow.Info("Using default tool for '{0}'", parameters[0]);
            return process;
        }
    }
}
