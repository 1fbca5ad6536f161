/*
 * Discovers analyser types by reflection, queues analysis jobs, and runs each analyser on at most
 * one queued job at a time. LoadAnalysers must be called before RunAnalyzers, because the analyser
 * list stays null until then. RunAnalyzers adds one job per analyser under jobsLock and then calls
 * StartJobs. Each analyser's AnalysisCompleted event reraises AnalyzerCompleted and calls
 * StartJobs again, so queued work drains by one job per analyser for each completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl.Analysers
{
    public class AnalyserManager : IAnalyzerManager
    {
        private readonly HashSet<AnalyserJob> jobs = new HashSet<AnalyserJob>();
        private readonly object jobsLock = new object();
        private List<BackgroundAnalyser> analysers = null;

        public IList<BackgroundAnalyser> Analysers { get { return analysers; } }
        
        public static void LoadAnalysers(IAnalyserSettings settings, Action<BackgroundAnalyser, Exception> loaderCallback)
        {
            // Only types whose direct base type is BackgroundAnalyser are picked up, so deeper
            // subclasses are skipped. Each type is built with its parameterless constructor. Any
            // failure is reported to the callback with a null analyser instead of stopping the
            // loop.
            foreach (var analyserType in typeof(AnalyserManager).Assembly.GetTypes().Where(t => t.BaseType == typeof(BackgroundAnalyser)))
            {
                try
                {
                    BackgroundAnalyser analyser = Activator.CreateInstance(analyserType) as BackgroundAnalyser;
                    if (analyser != null)
                    {
                        analyser.Settings = settings;
                        loaderCallback(analyser, null);
                    }
                }
                catch (Exception exc)
                {
                    loaderCallback(null, exc);
                }
            }
        }

        public void LoadAnalysers(IAnalyserSettings settings)
        {
            analysers = new List<BackgroundAnalyser>();
            // AddAnalyser rethrows a reported failure, so here the first type that fails to load
            // ends loading. The analysers added before it are kept.
            LoadAnalysers(settings, AddAnalyser);
        }

        public void RunAnalyzers(Module module, string filePath)
        {
            lock (jobsLock)
            {
                foreach (var job in Analysers.Select(a => new AnalyserJob(a, filePath) {Module = module}).ToList())
                {
                    // A job equal to one already queued, meaning the same analyser Id and file, is
                    // dropped, so the queued job keeps the Module it was created with.
                    if (!jobs.Contains(job))
                        jobs.Add(job);
                }
            }

            StartJobs();
        }

        private void AddAnalyser(BackgroundAnalyser analyserToAdd, Exception exception)
        {
            if (exception == null)
            {
                analyserToAdd.AnalysisCompleted += OnAnalyserCompleted;
                Analysers.Add(analyserToAdd);
            }
            else
            {
                throw exception;
            }
        }

        private void OnAnalyserCompleted(object sender, EventArgs e)
        {
            var analyser = sender as BackgroundAnalyser;
            if (analyser == null) return;

            FireAnalyzerCompleted(analyser);
            StartJobs();
        }

        private void RunFreeAnalysers(IEnumerable<AnalyserJob> freeAnalysers)
        {
            foreach (AnalyserJob freeAnalyser in freeAnalysers)
            {
                BackgroundAnalyser runningAnalyser = freeAnalyser.Analyser;
                runningAnalyser.CallPath = freeAnalyser.FilePath;
                runningAnalyser.BeginAnalyse(freeAnalyser.Module.Model, freeAnalyser.Module);
            }
        }

        private void StartJobs()
        {
            lock (jobsLock)
            {
                if (!jobs.Any())
                {
                    return;
                }

                // Takes one job per idle analyser, and further jobs for the same analyser stay
                // queued. For example, if two files are queued for one idle analyser, one starts
                // now and the other starts after that analyser's AnalysisCompleted.
                var freeAnalysers = jobs.Where(j => !j.Analyser.IsRunning).GroupBy(j => j.Analyser).Select(g => g.First()).ToList();

                foreach (var freeJob in freeAnalysers)
                {
                    jobs.Remove(freeJob);
                }

                RunFreeAnalysers(freeAnalysers);
            }
        }

        public event EventHandler AnalyzerCompleted;
        protected virtual void FireAnalyzerCompleted(BackgroundAnalyser analyzer)
        {
            EventHandler handler = AnalyzerCompleted;
            if (handler != null) handler(analyzer, EventArgs.Empty);
        }
    }
}
