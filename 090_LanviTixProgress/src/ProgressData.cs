/*
 * Immutable snapshot of one progress report: an optional title, an optional status text and a
 * percentage. Constructors that omit a value leave strings null and the percentage 0, and no range
 * is enforced here.
 */
namespace LanviTix.Progress
{
    public class ProgressData
    {
        public ProgressData(double percentage)
            : this(null, null, percentage)
        {
        }

        public ProgressData(string status)
            : this(null, status, 0)
        {
            Status = status;
        }

        public ProgressData(string status, double percentage)
        {
            Status     = status;
            Percentage = percentage;
        }

        public ProgressData(string title, string status, double percentage)
        {
            Title      = title;
            Status     = status;
            Percentage = percentage;
        }

        public double Percentage { get; }

        public string Status { get; }

        public string Title { get; }
    }
}
