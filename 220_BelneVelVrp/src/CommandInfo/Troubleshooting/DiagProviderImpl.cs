/*
 * Offers one command that lets the user save a copy of the system trace log to a file of their
 * choice. The constructor finds the system trace source and keeps its first flat-file listener.
 * GetCreateDiagCommandState enables the command only when that listener exists and reports that
 * its log file exists. CreateDiag asks for a target path in a save dialog and copies the log
 * there. Captions come from a resource accessor that is created on first use and disposed with the
 * component.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Components.Design;
using JetBrains.Annotations;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Tracing;
using BelneVel.Vrp.CommandInfo.Troubleshooting.Commands;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.Tracing;

namespace BelneVel.Vrp.CommandInfo.Troubleshooting
{
    /// <summary>
    /// Represents the <see cref="IDiagProvider"/> service implementation.
    /// </summary>
    [SyritiaComponentService(typeof(IDiagProvider))]
    public class DiagProviderImpl : SyritiaComponent, IDiagProvider
    {
        [NotNull]
        private static PrettyTraceSource trace;

        [NotNull]
        private readonly FlatFileTraceListener traceListener;

        [NotNull]
        private IResourceAccessor resolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagProviderImpl"/> class.
        /// </summary>
        public DiagProviderImpl()
        {
            trace = TraceSourceFactory.GetSource(PredefinedTraceSource.SystemTrace);
            // FirstOrDefault yields null when the source has no flat-file listener, and the
            // command state check then disables the command.
            traceListener = trace.Listeners.OfType<FlatFileTraceListener>().FirstOrDefault();
        }

        [NotNull]
        private IResourceAccessor Resolver
        {
            get
            {
                if (resolver == null)
                {
                    // Created lazily on the first caption lookup, so Dispose only has something to
                    // release once a caption was requested.
                    resolver = new FrameworkResourceAccessor(this, "VrpApplication");
                }

                return resolver;
            }
        }

        /// <summary>
        /// Creates Log File in vrp log folder.
        /// </summary>
        public void CreateDiag()
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = Resolver.GetString(this, "CaptionSaveDiag");
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // The suggested file name and extension are taken from the live log file, so the
                // default matches it.
                saveFileDialog.FileName = Path.GetFileName(traceListener.FileName);
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = Path.GetExtension(traceListener.FileName);
                saveFileDialog.Filter = "VRP Diag |*.log";
                saveFileDialog.FilterIndex = 0;

                // Cancelling or closing the dialog returns without copying anything.
                if (saveFileDialog.ShowDialog(System.Windows.Application.Current.MainWindow as IWin32Window) != DialogResult.OK)
                {
                    return;
                }

                traceListener.TryCopyTo(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Gets the collection of offered commands.
        /// </summary>
        /// <value>
        /// A collection of offered commands.
        /// </value>
        public override IEnumerable Commands
        {
            // Each read builds a new command instance bound to this component.
            get { return new Command[] { new CreateDiagCommand(this) }; }
        }

        internal CommandStates GetCreateDiagCommandState()
        {
            if (traceListener == null || !traceListener.LogFileExists())
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        protected override void Dispose(bool disposing)
        {
            // Only an accessor that was actually created is disposed.
            if (resolver != null)
            {
                (resolver as FrameworkResourceAccessor)?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
