/*
 * Base for analysers that inspect a parsed module, either directly through Analyse or on a
 * BackgroundWorker via BeginAnalyse. Subclasses implement Analyse, record findings with AddResult
 * and pick severities with GetResultType, which consults user Settings keyed by Id before the
 * subclass's DefaultResultTypes. A background run clears the shared result list on the worker
 * thread and calls Analyse. On success it raises AnalysisCompleted, and errors go to OnError.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using BelneVel.Krl.Parsing;

namespace BelneVel.Krl.Analysers
{
    [DebuggerDisplay("Id={Id}, IsRunning={IsRunning}")]
    public abstract class BackgroundAnalyser : IDisposable
    {
        private readonly List<AnalyserResult> results;
        private bool disposed;
        private BackgroundWorker worker;

        protected BackgroundAnalyser()
        {
            // One list is shared by every run: background runs clear it first, but direct Analyse
            // calls do not, so their results accumulate until ClearResults.
            results = new List<AnalyserResult>(5);
            worker = new BackgroundWorker {WorkerSupportsCancellation = true};
            worker.DoWork += DoWork;
            worker.RunWorkerCompleted += WorkerCompleted;
        }

        public event EventHandler AnalysisCompleted;

        public string CallPath { get; set; }

        /// <summary>
        ///     <para>True, if the analyzer detected some erroneous code, otherwise false.</para>
        /// </summary>
        public bool HasResults
        {
            get { return Results.Count > 0; }
        }

        public virtual string Id
        {
            // Defaults to the runtime class name, e.g. CaseMatchAnalyser, which is also the key
            // under which Settings are looked up.
            get { return GetType().Name; }
        }

        public bool IsRunning
        {
            get { return worker.IsBusy; }
        }

        /// <summary>
        ///     <para>Use this function to add a callback for error handling. Analysis can be run async and therefore debugging gets complicated.</para>
        /// </summary>
        public Action<Exception> OnError { get; set; }

        public ReadOnlyCollection<AnalyserResult> Results
        {
            // ReadOnlyCollection wraps the live list rather than copying it, so a view taken
            // earlier reflects later additions and clears.
            get { return new ReadOnlyCollection<AnalyserResult>(results); }
        }

        public abstract IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

        public IAnalyserSettings Settings { get; set; }

        public void BeginAnalyse(KrlModel model, Module module)
        {
            try
            {
                // A run already in progress, or a null model or module, makes the call a no-op
                // with no error.
                if (worker.IsBusy || model == null || module == null)
                    return;

                // Model and module travel as a two-element list in this order, and DoWork unpacks
                // them by position.
                var args = new List<object>(2)
                           {
                               model,
                               module
                           };
                worker.RunWorkerAsync(args);
            }
            catch (Exception ex)
            {
                // Exceptions from starting the worker go to OnError if it is set; otherwise they
                // propagate to the caller.
                if (OnError != null)
                    OnError(ex);
                else throw;
            }
        }

        public void Cancel()
        {
            // Requests cancellation only while the worker is busy; otherwise nothing happens.
            if (worker.IsBusy)
                worker.CancelAsync();
        }

        /// <summary>
        ///     <para>Clears all results. For example, if you want to clear results before running analysis again.</para>
        /// </summary>
        public void ClearResults()
        {
            results.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract void Analyse(KrlModel model, Module module);

        public virtual string GetLocalizedName(string messageId)
        {
            string value = MessageIds.ResourceManager.GetString(messageId);
            return value ?? messageId;
        }

        protected void AddResult(AnalyserResult result)
        {
            result.CallPath = CallPath;
            results.Add(result);
        }

        protected AnalyserResultType GetResultType(string messageId)
        {
            // Unknown ids always map to Error. Otherwise a Settings entry for this analyser's Id
            // and the message id wins, else the default applies; e.g. CaseMissmatch defaults to
            // Hint unless Settings overrides it.
            if (!DefaultResultTypes.ContainsKey(messageId))
                return AnalyserResultType.Error;
            if (Settings != null && Settings.Contains(Id))
            {
                var setting = Settings[Id];
                if (setting.ContainsKey(messageId))
                    return setting[messageId].ResultType;
            }
            return DefaultResultTypes[messageId];
        }

        private void Dispose(bool disposing)
        {
            // All cleanup runs only on the disposing path and only once, guarded by the disposed
            // flag.
            if (disposing)
            {
                if (disposed) return;
                worker.DoWork -= DoWork;
                worker.RunWorkerCompleted -= WorkerCompleted;
                worker = null;
                disposed = true;
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            var parameter = e.Argument as List<object>;
            if (parameter != null && parameter.Count == 2)
            {
                // Runs on the worker thread, so results are cleared and refilled off the caller's
                // thread.
                results.Clear();
                Analyse(parameter[0] as KrlModel, parameter[1] as Module);
            }
        }

        private void OnAnalyseCompleted()
        {
            var handler = AnalysisCompleted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run raises neither the completion event nor OnError. Exceptions thrown
            // by Analyse arrive here in e.Error and are dropped if OnError is unset.
            if (e.Cancelled)
                return;
            if (e.Error == null)
            {
                OnAnalyseCompleted();
                return;
            }
            if (OnError != null)
                OnError(e.Error);
        }
    }
}
