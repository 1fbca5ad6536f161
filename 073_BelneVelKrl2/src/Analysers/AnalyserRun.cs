using System;
using System.Collections.Generic;
using System.Threading;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// Encapsulates a single executing analyser.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public class AnalyserRun : IAnalyserRun, IDisposable
    {
        /// <summary>
        /// Counts completion events against Analyzers.Count to decide when Completed fires.
        /// </summary>
        private int completedAnalyzers;
        private bool disposed;
        private CancellationTokenSource tokenSource;
        private readonly List<AnalyserResult> results = new List<AnalyserResult>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyserRun"/> class.
        /// </summary>
        /// <param name="module">The source file module.</param>
        /// <param name="filePath">The source file path.</param>
        /// <param name="analyzers">The analyzers.</param>
        /// <exception cref="ArgumentNullException"><code>module</code> or <code>filePath</code> is <code>null</code>.</exception>
        public AnalyserRun(IKrlModule module, 
                           string filePath,
                           IReadOnlyCollection<BackgroundAnalyser> analyzers)
        {
            // Analyzers is not null-checked here, but Execute and Cancel enumerate it, so a null
            // collection throws later.
            this.Module = module ?? throw new ArgumentNullException(nameof(module));
            this.FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            this.Analyzers = analyzers;
        }

        /// <summary>
        /// Occurs when analyser run completed.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Gets the analyzers.
        /// </summary>
        /// <value>The analyzers.</value>
        public IReadOnlyCollection<BackgroundAnalyser> Analyzers { get; }

        /// <summary>
        /// Gets the source file path.
        /// </summary>
        /// <value>The source file path.</value>
        public string FilePath { get; }

        /// <summary>
        /// Gets the source file module.
        /// </summary>
        /// <value>The source file module.</value>
        public IKrlModule Module { get; }

        /// <summary>
        /// Cancels all analyzers.
        /// </summary>
        public void Cancel()
        {
            // Before Execute the token source is null, so only the analysers themselves are
            // cancelled.
            this.tokenSource?.Cancel();
            foreach (var analyzer in this.Analyzers)
            {
                analyzer.Cancel();
            }
        }

        /// <summary>
        /// Executes all analyzers.
        /// </summary>
        public void Execute()
        {
            // A new token source is created for every run; the previous one is not disposed here.
            this.tokenSource = new CancellationTokenSource();
            this.completedAnalyzers = 0;

            foreach (var analyzer in this.Analyzers)
            {
                // Only stops starting further analysers; analysers already begun keep running.
                if (this.tokenSource.IsCancellationRequested)
                {
                    return;
                }

                // The handler is attached once per analyser and removed when that analyser reports.
                analyzer.AnalysisCompleted -= this.OnAnalyzerCompleted;
                analyzer.AnalysisCompleted += this.OnAnalyzerCompleted;
                analyzer.BeginAnalyse(this.FilePath, this.Module);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><code>true</code> to release both managed and unmanaged resources; <code>false</code> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against disposing the token source twice.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.tokenSource?.Dispose();
                }
            }

            this.disposed = true;
        }

        private void OnAnalyzerCompleted(object sender, EventArgs e)
        {
            if (sender is BackgroundAnalyser completedAnalyzer)
            {
                completedAnalyzer.AnalysisCompleted -= this.OnAnalyzerCompleted;
            }

            // After cancellation or disposal, late completions are ignored, so the count stops
            // and Completed is never raised for this run.
            if (this.disposed || this.tokenSource.IsCancellationRequested)
            {
                return;
            }

            this.completedAnalyzers++;
            if (sender is BackgroundAnalyser analyzer && analyzer.HasResults)
            {
                // Results accumulate across runs because the list is never cleared.
                this.results.AddRange(analyzer.Results);
            }

            // Completed fires once, when the last of the analysers reports; if Execute returned
            // early on cancellation, this count is never reached.
            if (this.completedAnalyzers == this.Analyzers.Count)
            {
                this.Completed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
