namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes a start line when created and an end line with the elapsed time when disposed.
    /// </summary>
    internal sealed class LogBracket : ILogBracket
    {
        private readonly Action<string> write;

        private readonly string text;

        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public LogBracket(Action<string> write, string text, bool logTime = true)
        {
            this.write = write;
            this.text = text;
            this.LogTime = logTime;
            write("Begin: " + text);
        }

        private bool LogTime { get; }

        /// <summary>The output window the bracket was made by (none for brackets of other writers).</summary>
        public IOutputWindow Logger { get; set; }

        public void Dispose()
        {
            this.write("End: " + this.text + (this.LogTime ? " (" + this.stopwatch.ElapsedMilliseconds + " ms)" : string.Empty));
        }
    }
}
