namespace BelneVel.BackupManagerService.ErrorHandling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The backup errors of one run collected together (e.g. one per missing option), so the run
    /// can go on and report all of them at the end.
    /// </summary>
    public class BackupAggregateException : AggregateException
    {
        public BackupAggregateException(IEnumerable<BackupException> exceptions)
            : base(exceptions)
        {
            this.BackupExceptions = this.InnerExceptions.Cast<BackupException>().ToList();
        }

        /// <summary>
        /// The collected backup errors.
        /// </summary>
        public IList<BackupException> BackupExceptions { get; }

        /// <summary>
        /// Returns one aggregate holding the backup errors of this one and of every nested aggregate.
        /// </summary>
        public new BackupAggregateException Flatten()
        {
            var flat = new List<BackupException>();
            var pending = new Queue<BackupAggregateException>();
            pending.Enqueue(this);
            while (pending.Count > 0)
            {
                foreach (var exception in pending.Dequeue().BackupExceptions)
                {
                    if (exception?.InnerException is BackupAggregateException nested)
                    {
                        pending.Enqueue(nested);
                    }
                    else
                    {
                        flat.Add(exception);
                    }
                }
            }

            return new BackupAggregateException(flat);
        }

        /// <summary>
        /// Calls the handler for each backup error; the errors it does not handle are thrown again
        /// in a new aggregate.
        /// </summary>
        public void Handle(Func<BackupException, bool> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            var unhandled = this.BackupExceptions.Where(exception => !predicate(exception)).ToList();
            if (unhandled.Count > 0)
            {
                throw new BackupAggregateException(unhandled);
            }
        }
    }
}
