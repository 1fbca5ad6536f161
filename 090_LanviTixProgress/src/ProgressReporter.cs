/*
 * IProgressReporter built on Progress<ProgressData>, so reports reach the handler and the
 * ProgressChanged event through the SynchronizationContext captured when the reporter is
 * constructed. The short overloads fill missing parts with null or 0 and end in
 * Report(ProgressData).
 */
using System;

namespace LanviTix.Progress
{
    public class ProgressReporter : Progress<ProgressData>, IProgressReporter
    {
        public ProgressReporter()
        {
        }

        public ProgressReporter(Action<ProgressData> handler)
            : base(handler)
        {
        }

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

        public void Report(ProgressData value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            // OnReport is the protected base method that dispatches the report; this public Report
            // exposes it on the class itself, since Progress<T> implements IProgress<T>.Report
            // explicitly.
            OnReport(value);
        }
    }
}
