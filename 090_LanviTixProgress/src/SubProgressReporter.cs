/*
 * Reporter that fits a child's 0 to 1 progress into the slice from StartPercentage to
 * StopPercentage of a parent reporter, passing title and status through unchanged.
 */
using System;

namespace LanviTix.Progress
{
    public class SubProgressReporter : ProgressReporterBase
    {
        public SubProgressReporter(IProgressReporter parentProgressReporter, double startPercentage,
                                   double stopPercentage)
        {
            ParentProgressReporter =
                parentProgressReporter ?? throw new ArgumentNullException("parentProgressReporter");
            if (startPercentage > 1) {
                throw new ArgumentException("Start percentage to large. Range is 0.0 to 1.0",
                                            "startPercentage");
            }

            if (stopPercentage > 1) {
                throw new ArgumentException("Stop percentage to large. Range is 0.0 to 1.0", "stopPercentage");
            }

            // With the checks above this requires start < stop <= 1, and equal bounds are rejected
            // too.
            if (startPercentage >= stopPercentage) {
                throw new ArgumentException("Start percentage is greater than stop.", "startPercentage");
            }

            StartPercentage = startPercentage;
            StopPercentage  = stopPercentage;
        }

        public IProgressReporter ParentProgressReporter { get; }

        public double StopPercentage { get; }

        public double StartPercentage { get; }

        public override void Report(ProgressData value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            // Example with start 0.2 and stop 0.6: a child at 0.5 gives 0.2 + 0.4 * 0.5 = 0.4.
            double totalPercentage =
                StartPercentage + (StopPercentage - StartPercentage) * value.Percentage;
            // Math.Min caps the result at 1, so a child reporting on a 0 to 100 scale, such as 45,
            // sends 1 rather than 18.2.
            ParentProgressReporter.Report(new ProgressData(
                                              value.Title,
                                              value.Status,
                                              Math.Min(1, totalPercentage)));
        }
    }
}
