/*
 * Describes one external program and launches it on files. Open formats CommandlineParametersOpen
 * through the overridable InitProcess. It then starts the process with exit events enabled, so
 * Closed fires when the program ends. Compare formats CommandlineParametersCompare and starts the
 * tool only if ToolPath exists, without tracking its exit. SupportsExtension filters files by a
 * comma-separated Extensions list that is split and cached on first use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.RuntimeTools.ExternalTools
{
    public class ExternalFileTool
    {
        /// <summary>
        /// Cache of the trimmed Extensions entries, built once by the first SupportsExtension call
        /// and kept even if Extensions is reassigned afterwards.
        /// </summary>
        private string[] extensions;

        /// <summary>
        /// String.Format puts the first argument at {0} and the second at {1}: ("a.txt", "b.txt")
        /// gives "a.txt b.txt".
        /// </summary>
        private string commandlineParametersCompare = "{0} {1}";

        private string commandlineParametersOpen = "{0}";

        public ExternalFileTool([NotNull] string originalName)
        {
            if (originalName == null)
                throw new ArgumentNullException("originalName");

            OriginalName = originalName;
        }

        public virtual bool IsAvailable
        {
            // Available only while the executable exists on disk; DefaultTool overrides this to
            // always answer true.
            get { return File.Exists(ToolPath); }
        }

        public bool CanCompare { get; set; }
        public virtual bool CanOpen { get; set; }

        public string CommandlineParametersCompare
        {
            get { return commandlineParametersCompare; }
            set { commandlineParametersCompare = value; }
        }

        public string CommandlineParametersOpen
        {
            get { return commandlineParametersOpen; }
            set { commandlineParametersOpen = value; }
        }

        public string DisplayName { get; set; }
        public string OriginalName { get; protected set;}
        public string ToolPath { get; set; }
        public bool WatchFile { get; set; }
        public string Extensions { get; set; }

        public bool SupportsExtension(string extension)
        {
            // A tool without an extension list accepts every extension.
            if (Extensions == null)
            {
                return true;
            }
            if (extensions == null)
            {
                // Example: "xml, xsd" splits into "xml" and " xsd", and trimming spaces gives
                // "xml" and "xsd". The match below ignores case, so "XSD" matches too, but
                // otherwise it is exact, so the caller's form (with or without a dot) must match
                // the configured one.
                extensions = Extensions.Split(new[] { ',' });
                for (int i = 0; i < extensions.Length; i++)
                {
                    extensions[i] = extensions[i].Trim(new[] { ' ' });
                }
            }
            return extensions.Any(e => e.Equals(extension, StringComparison.InvariantCultureIgnoreCase));
        }

        public void Compare(params object[] parameters)
        {
            // Formatting happens before the existence check, so a template with more placeholders
            // than arguments throws FormatException even when the tool is missing.
            string parameterString = String.Format(CommandlineParametersCompare, parameters);
            // A missing executable makes Compare return without starting anything and without a
            // log entry.
            if (File.Exists(ToolPath))
            {
                var process = new Process();
                process.StartInfo = new ProcessStartInfo(ToolPath, parameterString);
                process.StartInfo.UseShellExecute = true;
                process.Start();
                OutputWindow.Info(
                    "Calling compare on external tool '{0}' with parameters => {1}",
                    DisplayName, parameterString);
            }
        }

        public void Open(params object[] parameters)
        {
            // When the tool cannot open, no process starts and Closed is never raised.
            if (!CanOpen)
            {
                return;
            }
            var process = InitProcess(parameters);
            // EnableRaisingEvents has to be set before Start, otherwise Process never raises
            // Exited and Closed would not fire.
            process.EnableRaisingEvents = true;
            process.Exited += ToolOnExited;
            process.Start();
        }

        protected virtual Process InitProcess(params object[] parameters)
        {
            String parameterString = String.Format(CommandlineParametersOpen, parameters);
            var process = new Process();
            process.StartInfo = new ProcessStartInfo(ToolPath, parameterString);
            process.StartInfo.UseShellExecute = true;
            OutputWindow.Info("Calling open on external tool '{0}' with parameters => {1}", DisplayName, parameterString);
            return process;
        }

        /// <summary>
        /// Process raises Exited on a thread-pool thread unless SynchronizingObject is set, which
        /// it is not here, so Closed handlers may run off the UI thread.
        /// </summary>
        private void ToolOnExited(object sender, EventArgs eventArgs)
        {
            OnClosed(eventArgs);
        }

        public event EventHandler<EventArgs> Closed;

        protected void OnClosed(EventArgs e)
        {
            // Copying the delegate to a local keeps a handler removed by another thread between
            // the null check and the call from causing a NullReferenceException.
            var handler = Closed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
