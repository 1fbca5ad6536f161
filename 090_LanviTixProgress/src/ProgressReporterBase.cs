/*
 * Base for reporters that only need to handle a full ProgressData: each shorthand overload
 * supplies null for a missing title or status and 0 for a missing percentage, then calls the
 * abstract Report(ProgressData).
 */
using System;

namespace LanviTix.Progress
{
    public abstract class ProgressReporterBase : IProgressReporter
    {
        public abstract void Report(ProgressData value);

        public void Report(double percentage)
        {
            Report(null, percentage);
        }

        public void Report(string status)
        {
            Report(status, 0);
        }

        public void Report(string status, double percentage)
        {
            Report(null, status, percentage);
        }

        public void Report(string title, string status)
        {
            Report(title, status, 0);
        }

        public void Report(string title, string status, double percentage)
        {
            Report(new ProgressData(title, status, percentage));
        }
    }
}
