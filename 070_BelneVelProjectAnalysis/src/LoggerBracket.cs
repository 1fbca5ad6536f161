/*
 * Brackets a logged action. The constructor logs a start line with the wall-clock time and indents
 * the logger. Close, which Dispose also calls so a using block works, unindents and logs the
 * elapsed time.
 */
using System;
using System.Diagnostics;

namespace BelneVel.ProjectAnalysis
{
    public class LoggerBracket : IDisposable
    {
        private readonly string brackeName;
        private readonly Stopwatch watch;

        public LoggerBracket(IAnalyzerLogger logger, string brackeName)
        {
            this.brackeName = brackeName;
            watch = new Stopwatch();
            watch.Start();
            Logger = logger;
            logger.Debug("Starting action => '{0}' at {1}", brackeName, DateTime.Now.ToString("hh:mm:ss.FFF"));
            Logger.Indent();
        }

        public IAnalyzerLogger Logger { get; private set; }

        public void Close(string closeMessage = null)
        {
            watch.Stop();
            Logger.Unindent();
            // A custom close message is used as a format string that receives the bracket name as
            // {0} and the elapsed TimeSpan as {1}.
            string closeMessageInternal = closeMessage ?? "Finished action <= '{0}' after {1}";
            Logger.Debug(closeMessageInternal, brackeName, watch.Elapsed);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
