/*
 * Offers a disposable scope whose constructors ignore their message and whose Dispose does
 * nothing, so wrapping code in a using block changes no behaviour.
 */
namespace BelneVel.Common.Technology
{
    using System;

    /// <summary>
    /// Code debugging analysis tool
    /// </summary>
    internal class MiniProfiler : IDisposable
    {
        public MiniProfiler(string messageString)
        {
        }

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
