/*
 * Checks that the category filter of DebugFileLoggerProvider splits its pattern on semicolons and
 * matches each part against the whole category name, with * for any run of characters and ? for
 * exactly one.
 */
using System.IO;
using Landalia.Logging;
using LanviTix.ApplicationCore.Logger;
using Xunit;

namespace LanviTix.Tests
{
    public class DebugFileLoggerProviderTests
    {
        [Fact]
        public void WildcardFilterMatchesOnlyWholeCategoryNames()
        {
            string logFile = Path.GetTempFileName();
            using (var provider = new DebugFileLoggerProvider(logFile, LogLevel.Verbose, "Motion.*;Io?;Safety", false))
            {
                Assert.True(provider.MatchesFilter("Motion.Planner"));
                Assert.True(provider.MatchesFilter("Safety"));
                Assert.True(provider.MatchesFilter("IoX"));
                Assert.False(provider.MatchesFilter("IoXY"));
                // CellIoX and CellSafety fail because a pattern must match from the first
                // character of the name, not somewhere inside it.
                Assert.False(provider.MatchesFilter("CellIoX"));
                Assert.False(provider.MatchesFilter("CellSafety"));
            }

            File.Delete(logFile);
        }
    }
}
