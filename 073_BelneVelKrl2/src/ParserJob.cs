/*
 * Pairs a BackgroundWorker with its argument, so a job can be queued now and later started with
 * the argument stored at creation.
 */
using System.ComponentModel;

namespace BelneVel.Krl2
{
    public class ParserJob
    {
        public ParserJob(BackgroundWorker backgroundWorker, object argument)
        {
            this.BackgroundWorker = backgroundWorker;
            this.Argument = argument;
        }
        
        public object Argument { get; private set; }

        public BackgroundWorker BackgroundWorker { get; private set; }

        public void RunWorkerAsync()
        {
            this.BackgroundWorker.RunWorkerAsync(this.Argument);
        }
    }
}
