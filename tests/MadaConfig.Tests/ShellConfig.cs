using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.AtomsServices;
using Syritia.Components;

namespace MadaConfig.Tests
{
    /// <summary>The shell's shipped configuration with only the named components, and a framework started from it.</summary>
    internal static class ShellConfig
    {
        private const string ShippedConfig = "../../../../bin/WorkVisual.exe.config";

        /// <summary>A framework of the named components of the shipped configuration, with the atoms services, started.</summary>
        public static SyritiaComponentFramework Start(string folder, params string[] components)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig));
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => components.Contains(m.Groups[1].Value) ? m.Value : string.Empty);
            string config = Path.Combine(folder, "WorkVisual.exe.config");
            File.WriteAllText(config, text);
            var framework = new SyritiaComponentFramework(config, Path.Combine(folder, "user.config"));
            framework.Add(new AtomsServicesComponent(), "AtomsServices");
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            framework.Init();
            return framework;
        }
    }
}
