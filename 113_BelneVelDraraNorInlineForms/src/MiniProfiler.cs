using System;


namespace BelneVel.DraraNor.InlineForms
{
    /// <summary>
    /// Disposable scope that can be placed around a method for profiling; it records nothing.
    /// </summary>
    internal class MiniProfiler : IDisposable
    {
        public MiniProfiler(string messageString)
        {
        }

        /// <summary>
        /// The parameterless form passes a fixed placeholder name, so every scope opened this way
        /// carries the same label.
        /// </summary>
        public MiniProfiler()
            : this(GetCurrentMethodName())
        {
        }

        public static string GetCurrentMethodName()
        {
            return "<>";
        }

        public void Dispose()
        {
        }
    }
}
