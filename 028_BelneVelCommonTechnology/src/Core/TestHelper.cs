using System;
using System.Linq;

namespace BelneVel.Common.Technology.Core
{
    /// <summary>
    /// Guards members that exist for unit tests only.
    /// </summary>
    public static class TestHelper
    {
        /// <summary>
        /// Throws unless a test framework is loaded in the process.
        /// </summary>
        public static void ThrowIfMethodIsNotCalledFromTest()
        {
            bool inTest = AppDomain.CurrentDomain.GetAssemblies().Any(a =>
            {
                string name = a.GetName().Name;
                return name.StartsWith("xunit", StringComparison.OrdinalIgnoreCase)
                       || name.StartsWith("nunit", StringComparison.OrdinalIgnoreCase)
                       || name.StartsWith("Microsoft.VisualStudio.TestPlatform", StringComparison.OrdinalIgnoreCase);
            });
            if (!inTest)
            {
                throw new InvalidOperationException("This member may only be called from tests.");
            }
        }
    }
}
