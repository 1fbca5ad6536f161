/*
 * Progress reporter that accepts every report and discards it, for callers that need an
 * IProgressReporter but show nothing; each overload fills missing values with null or 0 and ends
 * in the empty Report(ProgressData).
 */
namespace LanviTix.Progress
{
    public class NullProgressReporter : IProgressReporter
    {
        public void Report(ProgressData value)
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
    }
}
