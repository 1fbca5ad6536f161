/*
 * Adds developer runtime commands and diagnostic logging to the component framework. Commands
 * yields three RuntimeToolsCommand entries: a forced garbage collection, a subscriber log, and one
 * that adds a file to the first cell's first device controller and writes XML into it. Initialize
 * hooks framework startup. Once startup completes, the component subscribes to solution open and
 * close and to the undo/redo events of the current transaction domain, and logs them. A solution
 * change forces a collection and arms a polling timer; through the waitForOpen and waitForClose
 * flags, the timer waits until the solution reaches the new state before calling
 * LogAllSubscribers.
 */
using System;
using System.Diagnostics;
using System.IO;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;
using System.Xml.Linq;
using System.Windows.Threading;
using System.Text;

namespace BelneVel.RuntimeTools
{
    public class ProfilingComponent : SyritiaComponent
    {
        #region Public Methods and Operators

        /// <summary>
        /// The properties below resolve services and the logger on first use and cache them here.
        /// </summary>
        private IAtomsServices atomsServices;
        private IOutputWindow logger;
        private IObjectStore objectStore;
        /// <summary>
        /// Set by OnSolutionChanged and cleared by OnDelayTimerTick once the solution's open state
        /// matches the event.
        /// </summary>
        private bool waitForClose;
        private bool waitForOpen;

        public IAtomsServices AtomsServices
        {
            get { return atomsServices ?? (atomsServices = (IAtomsServices) GetService(typeof (IAtomsServices))); }
        }

        /// <summary>
        /// Each enumeration builds fresh command objects. Every state delegate here reports
        /// Enabled, but RuntimeToolsCommand can still turn the state into Invisible.
        /// </summary>
        public override System.Collections.IEnumerable Commands
        {
            get
            {
                yield return new RuntimeToolsCommand(
                    "RuntimeTools.GarbageCollectorCollect",
                    () => { GC.Collect(); GC.WaitForPendingFinalizers(); },
                    () => CommandStates.Enabled);
                yield return new RuntimeToolsCommand(
                    "RuntimeTools.LogSubscribers",
                    LogAllSubscribers,
                    () => CommandStates.Enabled);
                yield return new RuntimeToolsCommand(
                    "RuntimeTools.AddFile",
                    AddFile,
                    () => CommandStates.Enabled);
            }
        }

        /// <summary>
        /// Needs an open solution whose working project's first child is a cell with at least one
        /// device controller; if that child isn't a cell, nothing happens. The command is executed
        /// before its CreatedFile is read. The archive file is then overwritten with a document
        /// holding only an empty Root element.
        /// </summary>
        private void AddFile()
        {
            var additionalFileManifest = new ExternalFileManifest();
            additionalFileManifest.ActionParameter = "Config:\\User\\Common\\Demo.xml";
            additionalFileManifest.AdditionType = ExternalFileAdditionType.Copy;
            additionalFileManifest.ElementType = "File";
            ICell cell = ObjectStore.Solution.WorkingProject.Children[0] as ICell;
            if (cell == null)
            {
                return;
            }
            var addFileCommand = new AddExternalFileCommand(ObjectStore, cell.DeviceControllers[0], additionalFileManifest, "Config:\\User\\Common\\Demo.xml");
            addFileCommand.Execute();
            // The writer is disposed before the stream, which flushes the XML into it.
            using (var stream = ExternalFilesUtilities.GetArchiveFile(addFileCommand.CreatedFile).OpenWrite())
            {
                using (var sw = new StreamWriter(stream))
                {
                    var doc = new XDocument(new XElement("Root"));
                    doc.Save(sw);
                }
            }
        }

        public IOutputWindow Logger
        {
            get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.Profiling")); }
        }

        public IObjectStore ObjectStore
        {
            get { return objectStore ?? (objectStore = (IObjectStore) GetService(typeof(IObjectStore))); }
        }

        /// <summary>
        /// Returns the process working set in mebibytes: the byte count divided by 1024 twice, so
        /// 157286400 bytes gives 150.0. Refresh drops cached process data so the value is current.
        /// Any exception yields -1 as a sentinel.
        /// </summary>
        public double GetCurrentMemory()
        {
            try
            {
                var currentProcess = Process.GetCurrentProcess();
                currentProcess.Refresh();
                return currentProcess.WorkingSet64 / 1024d / 1024d;
            }
            catch (Exception)
            {
                return -1d;
            }
        }

        /// <summary>
        /// Only the startup hook is set here; the object store's events are wired in
        /// OnStartupCompleted, after the framework finishes starting.
        /// </summary>
        public override void Initialize()
        {
            ComponentFramework.StartupCompleted += OnStartupCompleted;
            base.Initialize();
        }

        #endregion

        #region Methods

        private void LogAllSubscribers()
        {
        }

        private void LogMethod(string message)
        {
            Logger.Debug(message);
        }

        /// <summary>
        /// Fires every 500 ms after a solution change and returns early while the solution hasn't
        /// yet reached the awaited state. Once it has, the handler clears both flags, detaches
        /// itself and stops the timer so it fires no more, then logs subscribers.
        /// </summary>
        private void OnDelayTimerTick(object sender, EventArgs eventArgs)
        {
            if (waitForOpen && !ObjectStore.Solution.IsOpen)
            {
                return;
            }

            if (waitForClose && ObjectStore.Solution.IsOpen)
            {
                return;
            }

            waitForOpen = false;
            waitForClose = false;

            var timer = (DispatcherTimer) sender;
            timer.Tick -= OnDelayTimerTick;
            timer.Stop();
            LogAllSubscribers();
        }

        /// <summary>
        /// Redo events log with a "=&gt;" prefix and undo events with "&lt;=", each as a start/ok
        /// pair around the transaction.
        /// </summary>
        private void OnRedoingTransaction(object sender, UndoRedoEventArgs e)
        {
            Logger.Debug("=> start {0}", e.Transaction.Name);
        }

        private void OnRedoneTransaction(object sender, UndoRedoEventArgs e)
        {
            Logger.Debug("=> ok    {0}", e.Transaction.Name);
        }

        /// <summary>
        /// Collects garbage right away, records which state to wait for, and starts a new 500 ms
        /// timer, so every open or close gets its own timer.
        /// </summary>
        private void OnSolutionChanged(bool wasOpened)
        {
            GC.Collect();

            if (wasOpened)
            {
                waitForOpen = true;
            }
            else
            {
                waitForClose = true;
            }

            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500), IsEnabled = true };
            timer.Tick += OnDelayTimerTick;
            timer.Start();
        }

        /// <summary>
        /// The solution events go through lambdas that pass false for closed and true for opened.
        /// </summary>
        private void OnStartupCompleted(object sender, EventArgs eventArgs)
        {
            ObjectStore.Solution.SolutionClosed += (s, e) => OnSolutionChanged(false);
            ObjectStore.Solution.SolutionOpened += (s, e) => OnSolutionChanged(true);

            ObjectStore.CurrentTransactionDomain.UndoRedoChanged += OnUndioRedoChanged;
            ObjectStore.CurrentTransactionDomain.UndoingTransaction += OnUndoingTransaction;
            ObjectStore.CurrentTransactionDomain.UndoneTransaction += OnUndoneTransaction;
            ObjectStore.CurrentTransactionDomain.RedoingTransaction += OnRedoingTransaction;
            ObjectStore.CurrentTransactionDomain.RedoneTransaction += OnRedoneTransaction;
        }

        /// <summary>
        /// Joins the text of the history entries with "=&gt;" and strips the trailing separator:
        /// entries A and B build "A=&gt;B=&gt;", which is trimmed to "A=&gt;B". An empty history
        /// leaves an empty string, and the length check keeps it away from Remove.
        /// </summary>
        private void OnUndioRedoChanged(object sender, UndoRedoChangedEventArgs e)
        {
            var transactions = e.GetHistory();
            var transactionNames = new StringBuilder();
            foreach (var t in transactions)
            {
                transactionNames.Append(t);
                transactionNames.Append("=>");
            }

            string tmp = transactionNames.ToString();
            if (tmp.Length >= 2)
            {
                tmp = tmp.Remove((tmp.Length - 2));
            }
            Logger.Debug("Stack ({0}) : {1}", e.Count, tmp);
        }

        private void OnUndoingTransaction(object sender, UndoRedoEventArgs e)
        {
            Logger.Debug("<= start {0}", e.Transaction.Name);
        }

        private void OnUndoneTransaction(object sender, UndoRedoEventArgs e)
        {
            Logger.Debug("<= ok    {0}", e.Transaction.Name);
        }

        #endregion
    }
}
