using System.ComponentModel;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>Represents file system queue item with method and method parameter to run.</summary>
    public class QueueItem
    {
        /// <summary>Initializes a new instance of the <see cref="QueueItem" /> class.</summary>
        /// <param name="backgroundWorker">Method to run as background worker.</param>
        /// <param name="argument">Argument for background worker.</param>
        public QueueItem(BackgroundWorker backgroundWorker, object argument)
        {
            // This instance only stores what is passed in; the worker must already have its
            // handlers attached.
            this.BackgroundWorker = backgroundWorker;
            this.Argument = argument;
        }

        /// <summary>Method parameter for background worker.</summary>
        public object Argument { get; private set; }

        /// <summary>Method to run as background worker</summary>
        public BackgroundWorker BackgroundWorker { get; private set; }

        /// <summary>Runs method as background worker.</summary>
        public void RunWorkerAsync()
        {
            // Each BackgroundWorker runs only once at a time; the queue calls this only on the
            // head item.
            this.BackgroundWorker.RunWorkerAsync(this.Argument);
        }
    }
}
