/*
 * Adds shorthand Report overloads over IProgress<ProgressData> so callers can pass just a
 * percentage, a status, a title or a mix of them.
 */
using System;

namespace LanviTix.Progress
{
    public interface IProgressReporter : IProgress<ProgressData>
    {
        void Report(double percentage);

        void Report(string status);

        void Report(string title, string status);

        void Report(string status, double percentage);

        void Report(string title, string status, double percentage);
    }
}
