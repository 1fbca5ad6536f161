using System;
using System.Diagnostics;

namespace BelneVel.MadaConfiguration
{
    /// <summary>
    /// Times a using block and traces its name and elapsed time when the block ends.
    /// </summary>
    internal sealed class ScopeWatch : IDisposable
    {
        private readonly string name;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public ScopeWatch(string name)
        {
            this.name = name;
        }

        public void Dispose()
        {
            this.stopwatch.Stop();
            Trace.WriteLine(string.Format("{0}: {1} ms", this.name, this.stopwatch.ElapsedMilliseconds));
        }
    }
}
