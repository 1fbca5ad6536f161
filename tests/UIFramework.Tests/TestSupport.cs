using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Components;
using Syritia.UIFramework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIFramework.Tests
{
    /// <summary>
    /// Does at start what the console program's component does: once the framework has started it waits for
    /// the user interface to be loaded, writes its output and closes the user interface.
    /// </summary>
    public class ConsoleProgramComponent : SyritiaComponent
    {
        public static int LoadedCount;

        public override void Initialize()
        {
            base.Initialize();
            this.ComponentFramework.StartupCompleted += (s, e) =>
            {
                var ui = this.GetService<IUIFramework2>();
                ui.Loaded += (s2, e2) =>
                {
                    LoadedCount++;
                    Console.WriteLine("running in " + ui.ApplicationName);
                    ui.Close();
                };
            };
        }
    }

    /// <summary>
    /// A component with two menu commands, the second disabled.
    /// </summary>
    public class MenuCommandsComponent : SyritiaComponent
    {
        public static string Executed;

        public override IEnumerable Commands => new Command[]
        {
            new NamedCommand { OriginalName = "Tests.Generate", DisplayName = "Generate project" },
            new GlobalSyritiaCommand("Tests.Deploy", () => Executed = "Tests.Deploy", () => CommandStates.Disabled),
        };

        private sealed class NamedCommand : DynamicUICommand
        {
            protected override void OnExecute(object context, params object[] parameters)
            {
                Executed = this.OriginalName + "@" + context;
            }
        }
    }

    internal static class Configs
    {
        public const string ProgramConfig = "../../../../066_ProjectGenerator/ProjectGeneratorConsole.exe.config";

        /// <summary>
        /// The shipped configuration of the console program with the UI framework alone: its other components (the
        /// project generator and the services it asks for) replaced by the given components.
        /// </summary>
        public static string FromProgramConfig(string uiType, params string[] components)
        {
            return FromProgramConfig(uiType, null, components);
        }

        /// <summary>
        /// As above, with the given sections added to the configuration (their declarations go to configSections).
        /// </summary>
        public static string FromProgramConfig(string uiType, string[] sections, params string[] components)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramConfig));
            foreach (string section in sections ?? new string[0])
            {
                string name = Regex.Match(section, "<([^ >]+)").Groups[1].Value;
                text = text.Replace("</configSections>", "<section name=\"" + name + "\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>");
                text = text.Replace("</configuration>", section + "</configuration>");
            }

            text = Regex.Replace(text, "<Component Name=\"UIFramework\" Type=\"[^\"]*\"", "<Component Name=\"UIFramework\" Type=\"" + uiType + "\"");
            text = Regex.Replace(text, "\\s*<Component Name=\"(?!UIFramework\"|ProjectGeneratorApp\")[^\"]*\"[^>]*/>", string.Empty);
            string list = string.Empty;
            foreach (string component in components)
            {
                list += "<Component Name=\"" + component.Split(',')[0].Split('.').Last() + "\" Type=\"" + component + "\" LoadOnDemand=\"false\" />";
            }

            text = Regex.Replace(text, "<Component Name=\"ProjectGeneratorApp\"[^>]*/>", list);
            string folder = Path.Combine(Path.GetTempPath(), "uiframework-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "ProjectGeneratorConsole.exe.config");
            File.WriteAllText(path, text);
            return path;
        }
    }
}
