/*
 * Shares one trace source for text components, which logs only errors by default.
 */
using System.Diagnostics;

namespace Syritia.Internal.Text
{
    internal class Tracing
    {
        private Tracing() { }
        internal static TraceSource SyritiaText = new TraceSource("Syritia.Text", SourceLevels.Error);
    }
}
