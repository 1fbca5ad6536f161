using System.Linq;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using Xunit;

namespace Scripting.Tests
{
    /// <summary>
    /// The scripting extensions a configuration lists (115 ScriptingExtensionManager, as wvsr.exe.config lists them).
    /// </summary>
    public class ScriptingExtensionManagerTests
    {
        /// <summary>
        /// An entry with an empty or malformed assembly name is skipped; the other entries still load.
        /// </summary>
        [Fact]
        public void EntriesWithABadAssemblyNameAreSkipped()
        {
            var manager = new ScriptingExtensionManager(new[] { "", "Landalia.WorkVisual.Scripting.ToolsAndBases", "Bad,,Name" }
                .Select(a => new ScriptingExtensionConfiguration { Assembly = a }).ToArray());

            Assert.Equal(new[] { "Landalia.WorkVisual.Scripting.ToolsAndBases" }, manager.GetExtensionAssemblies().Select(a => a.GetName().Name));
        }
    }
}
