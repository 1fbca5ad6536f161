using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shell.Tests
{
    /// <summary>
    /// The shell's shipped component configuration (bin/WorkVisual.exe.config) with the components a job needs.
    /// </summary>
    internal static class ShellConfig
    {
        private const string ShippedConfig = "../../../../bin/WorkVisual.exe.config";

        /// <summary>
        /// Writes the shipped configuration, keeping only the named components, into a new folder and returns its path.
        /// </summary>
        public static string With(string folder, params string[] components)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig));
            foreach (string name in components)
            {
                Assert.Contains("<Component Name=\"" + name + "\"", text);
            }

            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => components.Contains(m.Groups[1].Value) ? m.Value : string.Empty);
            string config = Path.Combine(folder, "WorkVisual.exe.config");
            File.WriteAllText(config, text);
            return config;
        }
    }
}
